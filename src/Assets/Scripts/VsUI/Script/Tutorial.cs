/*
 * Runs one tutorial step from a trigger zone. Start adds a tall trigger box, and when the player
 * enters it with GameGlobal.Tutorial on, the game's time channels are paused and mState goes from
 * 0 to 1. Update then runs one of four sequences chosen by mTutoType, which the set system writes
 * through WorkInt1. Each sequence shows a TutorialUI prompt, waits briefly, waits for the matching
 * input, resumes time with ReStart, records GameGlobal.TutorialStep and shows a GOOD result half a
 * second later. Every Pause is followed by one ReStart, which pops the time-scale entries Pause
 * set.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour, ISetSystemBridge
{
	private int		mTutoType;	// ジャンプ、二段、攻撃、スキル
	private	int		mState;
	private float	mTim;

	/// <summary>
	/// Only WorkInt1 is stored; it selects type 0 to 3, and any other value makes Update do
	/// nothing. The other bridge properties return zero or empty and ignore writes.
	/// </summary>
	public int WorkInt1 { get{return mTutoType;} set{mTutoType = value;} }
	public int WorkInt2 { get{return 0;} set{} }
	public int WorkInt3 { get{return 0;} set{} }
	public int WorkInt4 { get{return 0;} set{} }
	public int WorkInt5 { get{return 0;} set{} }
	public int WorkInt6 { get{return 0;} set{} }
	public float WorkFloat1 { get{return 0;} set{} }
	public float WorkFloat2 { get{return 0;} set{} }
	public float WorkFloat3 { get{return 0;} set{} }
	public float WorkFloat4 { get{return 0;} set{} }
	public float WorkFloat5 { get{return 0;} set{} }
	public float WorkFloat6 { get{return 0;} set{} }
	public string WorkString1 { get{return string.Empty;} set{} }
	public string WorkString2 { get{return string.Empty;} set{} }
	public string WorkString3 { get{return string.Empty;} set{} }


	// Use this for initialization
	void Start ()
	{
		mState = 0;
		
		SetCollision();
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch ( mTutoType )
		{
		case 0:// ジャンプ
			JumpTutorial();
			break;
		case 1:// 二段ジャンプ
			WJumpTutorial();
			break;
		case 2:// 攻撃
			AttackTutorial();
			break;
		case 3:// スキル
			SkillTutorial();
			break;
		}
	}
	
	/// <summary>
	/// 当たり判定コライダー生成
	/// </summary>
	void SetCollision()
	{
		BoxCollider colli = gameObject.AddComponent<BoxCollider>();
		colli.isTrigger = true;
		// 5 wide, 20 tall and 1 deep in local units, centred on this object.
		colli.size = new Vector3(5,20,1);
	}

	
	void OnTriggerEnter(Collider collider)
	{
		// After the player enters, the box becomes a solid collider, so it raises no further
		// trigger events. With GameGlobal.Tutorial off, mState stays 0 and no sequence runs.
		if ( collider.gameObject.tag.CompareTo("Player") == 0 ) {
			if ( GameGlobal.Tutorial ) {
				Pause();
				mState++;
			}

			BoxCollider colli = gameObject.GetComponent<BoxCollider>();
			colli.isTrigger = false;
		}
	}

	/// <summary>
	/// ジャンプチュートリアル
	/// </summary>
	void JumpTutorial()
	{
		switch ( mState )
		{
		case 1:
			TutorialUI.On(TutorialUI.JUMP);
			mState++;
			break;

		case 2:
			// The waits count on SubTime's NO_PAUSE channel, which Pause does not touch. At 60
			// frames per second the 0.1 s wait takes about 6 frames.
			mTim += SubTime.deltaTime(SubTime.NO_PAUSE);
			if ( mTim >= 0.1f ) {
				mState++;
			}
			break;
			
		case 3:
			// A swipe direction of 1 or more counts as the jump; the jump is then issued by code
			// before time resumes.
			if ( SwipeMgr.GetSwipeDirection() >= 1 ) {
				TutorialUI.Out();
				PlayerMgr.Jump();
				ReStart();
				GameGlobal.TutorialStep = GameGlobal.Tutorial_Jump;
				// Zeroed so the 0.5 s wait in state 4 starts from the swipe; after state 5 the
				// sequence does nothing more.
				mTim = 0;
				mState++;
			}
			break;

		case 4:
			mTim += SubTime.deltaTime(SubTime.NO_PAUSE);
			if ( mTim >= 0.5f ) {
				SoundMgr.SEPlay(SoundID.SE_KAMAE);
				ResultTextUI.In(ResultTextUI.GOOD);
				mState++;
			}
			break;
		}
	}
	
	/// <summary>
	/// 二段ジャンプチュートリアル
	/// </summary>
	void WJumpTutorial()
	{
		switch ( mState )
		{
		case 1:
			TutorialUI.On(TutorialUI.JUMP);
			mTim = 0;
			mState++;
			break;

		case 2:
			mTim += SubTime.deltaTime(SubTime.NO_PAUSE);
			if ( mTim >= 0.1f ) {
				mState++;
			}
			break;
			
		case 3:
			if ( SwipeMgr.GetSwipeDirection() >= 1 ) {
				TutorialUI.Out();
				PlayerMgr.Jump();
				ReStart();
				mTim = 0;
				mState++;
			}
			break;

		case 4:
			mTim += SubTime.deltaTime(SubTime.NO_PAUSE);
			if ( mTim >= 0.5f ) {
				// This second pause is independent of the first, which ReStart in state 3 already
				// popped; state 5 pops it again.
				TutorialUI.On(TutorialUI.WJUMP);
				Pause();
				mState++;
			}
			break;
			
		case 5:
			if ( SwipeMgr.GetSwipeDirection() >= 1 ) {
				TutorialUI.Out();
				PlayerMgr.WJump();
				ReStart();
				GameGlobal.TutorialStep = GameGlobal.Tutorial_WJump;
				mTim = 0;
				mState++;
			}
			break;

		case 6:
			mTim += SubTime.deltaTime(SubTime.NO_PAUSE);
			if ( mTim >= 0.5f ) {
				SoundMgr.SEPlay(SoundID.SE_KAMAE);
				ResultTextUI.In(ResultTextUI.GOOD);
				mState++;
			}
			break;
		}
	}

	/// <summary>
	/// 攻撃チュートリアル
	/// </summary>
	void AttackTutorial()
	{
		switch ( mState )
		{
		case 1:
			TutorialUI.On(TutorialUI.ATTACK);

			// The group name depends on difficulty, and "Mato1" in "Group11" is the arrow's
			// target.
			string group = "Chpter01_N";
			if ( GameGlobal.GameMode == GameGlobal.HARD ) {
				group = "Chpter01";
			}
			SetSystemLeader	leader = SetSystemMgr.GetSystemLeader(group);

			SetObject		obj = null;
			if ( leader != null ) {
				obj = leader.GetSetObjectClass("Group11","Mato1");
			}
			
			// ポインタ
			Camera mainCam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main).GetComponent<Camera>();
			// The target position is shifted -0.1 in z, projected to the screen by the main
			// camera, converted to UI space, lifted 0.3 so the arrow sits above it, and flattened
			// to z 0.
			Vector3 a0 = obj.transform.position;
			a0.z -= 0.1f;
			Vector3 a1 = mainCam.WorldToScreenPoint(a0);
			a1 = UIMgr.ScreenToUIPos(a1);
			a1.y += 0.3f;
			a1.z = 0;
			TutorialUI.ArrowEnable(a1);

			mTim = 0;
			mState++;
			break;

		case 2:
			mTim += SubTime.deltaTime(SubTime.NO_PAUSE);
			if ( mTim >= 0.1f ) {
				mState++;
			}
			break;
			
		case 3:
			// Unlike the jump steps, the attack itself comes from the player; this state only
			// waits for YumiAttack to return true.
			if ( PlayerMgr.YumiAttack() ) {
				TutorialUI.ArrowDisable();
				TutorialUI.Out();
				ReStart();
				GameGlobal.TutorialStep = GameGlobal.Tutorial_Attack;
				mTim = 0;
				mState++;
			}
			break;

		case 4:
			mTim += SubTime.deltaTime(SubTime.NO_PAUSE);
			if ( mTim >= 0.5f ) {
				SoundMgr.SEPlay(SoundID.SE_KAMAE);
				ResultTextUI.In(ResultTextUI.GOOD);
				mState++;
			}
			break;
		}
	}
	
	/// <summary>
	/// スキルチュートリアル
	/// </summary>
	void SkillTutorial()
	{
		switch ( mState )
		{
		case 1:
			// SkillTimMax1 is called before the prompt, and the arrow is placed 0.35 above the
			// Taka button.
			PlayerMgr.GetParam().SkillTimMax1();
			TutorialUI.On(TutorialUI.SKILL);

			// ポインタ
			Vector3	a0 = GameUI.GetTakaBtnObject().transform.position;
			a0.y += 0.35f;
			TutorialUI.ArrowEnable(a0);
			mState++;
			break;
			
		case 2:
			// On the button press the skill is started by code and Skill1Clr is called;
			// TutorialEnd follows with the GOOD result.
			if ( GameUI.IsSkillButton() ) {
				TutorialUI.ArrowDisable();
				GameUI.TakaSkillOn();
				TutorialUI.Out();
				ReStart();
				PlayerMgr.Skill_SouyouTotsugeki();
				PlayerMgr.Skill1Clr();
				GameGlobal.TutorialStep = GameGlobal.Tutorial_Skill;
				mTim = 0;
				mState++;
			}
			break;

		case 3:
			mTim += SubTime.deltaTime(SubTime.NO_PAUSE);
			if ( mTim >= 0.5f ) {
				SoundMgr.SEPlay(SoundID.SE_KAMAE);
				ResultTextUI.In(ResultTextUI.GOOD);
				PlayerMgr.GetParam().TutorialEnd();
				mState++;
			}
			break;
		}
	}

	void	Pause()
	{
		// Sets the scale to zero at TimeCtl's TUTORIALLV level and on SubTime's DEFAULT and
		// KABURAYA channels.
		TimeCtl.SetTimeScale(0f,TimeCtl.TUTORIALLV);
		SubTime.TimeScale(SubTime.DEFAULT,0.0f);
		SubTime.TimeScale(SubTime.KABURAYA,0.0f);
	}

	void	ReStart()
	{
		// Must mirror Pause by popping the same three entries.
		TimeCtl.PopTimeScale(TimeCtl.TUTORIALLV);
		SubTime.PopTimeScale(SubTime.DEFAULT);
		SubTime.PopTimeScale(SubTime.KABURAYA);
	}
}
