/*
 * A monster that waits for the player, runs from them and then removes itself, or dies to arrow
 * hits. Start picks HP by game mode, spawns the model as a child and reads movobj from
 * SetSystemMgr. Update runs the state machine: EAREACHK waits for IsPlayerNear(pl_area), EMOV
 * calls Heisou for 3 seconds, and RUNAWAY calls it at double speed until the player is beyond
 * pl_area + 5. DESTROY reactivates movobj and destroys this object; DEAD is entered only from
 * Damage.
 */
using UnityEngine;

public class Baketorii : MonsterBase , ISetSystemBridge
{	
	private enum EToriiState	//状態遷移
	{	
		EAREACHK = 0 ,   	//移動範囲チェック
		EMOV     = 1 ,  	//鳥居の移動
		RUNAWAY  = 2 ,   	//鳥居の逃走
		DEAD     = 3 ,  	//鳥居の死亡用待機
		DESTROY  = 4 		
	};

	private GameObject target;
	private float pl_area = 5.0f;
	private float speed 	= 5.0f;			//鳥居の速度
	private float mTim;
	/// <summary>
	/// Holds an EToriiState value as an int; Update casts it back for the switch.
	/// </summary>
	private int mState 		  = 0;


	//############################################
	//ISetSystemBridge
	public int WorkInt1 { get{ return 0;} set{} }
	public int WorkInt2 { get{ return 0;} set{} }
	public int WorkInt3 { get{ return 0;} set{} }
	public int WorkInt4 { get{ return 0;} set{} }
	public int WorkInt5 { get{ return 0;} set{} }
	public int WorkInt6 { get{ return 0;} set{} }
	public float WorkFloat1{ get{ return 0f;} set{} }
	public float WorkFloat2{ get{ return 0f;} set{} }
	public float WorkFloat3{ get{ return 0f;} set{} }
	public float WorkFloat4{ get{ return 0f;} set{} }
	public float WorkFloat5{ get{ return 0f;} set{} }
	public float WorkFloat6{ get{ return 0f;} set{} }
	public string WorkString1{ get{ return string.Empty;} set{} }
	public string WorkString2{ get{ return string.Empty;} set{} }
	public string WorkString3{ get{ return string.Empty;} set{} }
	

	//#############################################

	void Start () 
	{
		base.Start();

		if(GameGlobal.GameMode == GameGlobal.NORMAL){
			m_Param = new MonsterParam(EnemyGlobal.N_BAKE_HP);
		}
		else{
			m_Param = new MonsterParam(EnemyGlobal.BAKE_HP);
		} 

		GameObject obj = AsbUtil.GetAsbGameObject( gameObject, 0 );
		mdl = Instantiate(obj) as GameObject;
		mdl.transform.parent = gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;
		mdl.transform.localScale 	= Vector3.one;
		
		movobj = SetSystemMgr.GetSetObject(gameObject).gameObject;

		mState 		= (int)EToriiState.EAREACHK;   		//初期化

		target = PlayerMgr.GetPlayer().gameObject;	

		// The walk speed is squared before use, so walkSpeed 3 gives 9 here and RUNAWAY passes
		// twice that, 18.
		speed = PlayerMgr.GetParam().walkSpeed;
		speed *= speed;

		ChangeMat(m_NormalMat);
	}
	
	
	void Update () 
	{
		DamageExe();
		SkillCheck();

		switch((EToriiState)mState)
		{
		case EToriiState.EAREACHK:
			
			GroundCollision();
			
			if(IsPlayerNear( pl_area )){
				mTim = 0;

				ChangeMotion("run");
				mState = (int)EToriiState.EMOV;
			}
			
			break;

		
		case EToriiState.EMOV:
			//プレイヤー発見→右へ走る (プレイヤーに近づかないように！！)
			Heisou( speed );
			GroundCollision();

			mTim += Time.deltaTime;
			if(mTim >= 3.0f){
				// Speeds up the run animation for the faster RUNAWAY phase.
				mdl.animation["run"].speed = 1.5f;
				mTim = 0;
				mState = (int)EToriiState.RUNAWAY;
			}
			
			break;
			
		case EToriiState.RUNAWAY:
			
			Heisou( speed * 2.0f);
			GroundCollision();
			
			if(!IsPlayerNear(pl_area + 5.0f)){
				mState = (int)EToriiState.DESTROY;
			}
			
			break;

		
		//--- やられ後の管理 ---
		case EToriiState.DEAD:

			//ちょっとした間から鳥居破壊
			if(DeadTimerCount()){
				mState = (int)EToriiState.DESTROY;
			}
			
			break;
		// movobj is set active before this object is destroyed; Destroy takes effect at the end of
		// the frame.
		case EToriiState.DESTROY:
			movobj.SetActive(true);
			Destroy(gameObject);
			break;
		}
	}
	

	private void GroundCollision()
	{
		//ちょっとはみ出る問題地面拾ってなかった
		RaycastHit hit;
		
		// Casts from 5 units above movobj straight down for 10 units with mask 1, which is layer 0
		// only, so ground up to 5 units above or below is found. This object moves to the hit
		// point only when that point is not below movobj.
		Vector3 Pos = movobj.transform.position;
		Vector3 TmpPos = Pos;

		TmpPos.y += 5.0f;

		int layer = 1;

		if (Physics.Raycast(TmpPos, Vector3.down, out hit, 10.0f, layer))
		{	
			Vector3 newPos = hit.point;
			if(Pos.y <= newPos.y)
			{
				transform.position = newPos;
			}
		}
	}

	
	void OnTriggerEnter(Collider collider)
	{ 
		if(collider.gameObject.tag.CompareTo("ya") == 0){
			Sonic ya = collider.gameObject.GetComponent<Sonic>();
			// Only an arrow whose target is this object is handled. A dead target leaves the arrow
			// alone, and after a hit the arrow is deleted only if this object survived.
			if(ya != null && ya.GetTraget() == gameObject){
				ya.SetTarget(null);

				if(m_Param.IsDead()){
					return;
				}

				Damage( PlayerMgr.AtkDamage(), true );

				if(!m_Param.IsDead()){
					ya.Delete();
				}
			}
		}
	}	

	protected override void Damage( int dmg , bool hit = false )
	{
		EffectObj eff = EffectMgr.PlayOneShot(EffectMgr.COMMON ,EffectMgr.HITMARK_EFF, gameObject ,0.2f);
		Vector3 pos = eff.transform.localPosition;
		// Raises the hit effect 3.77 units above this object's origin.
		pos.y += 3.77f;
		eff.transform.localPosition = pos;

		DamageStart();
		SoundMgr.SEPlay( SoundID.SE_ENEMYHIT );

		Animation ani = gameObject.GetComponent<Animation>();
		if(ani != null){
			ani.Stop();
		}
		
		m_Param.CalcHp(dmg);
		// On death the collider is switched off, the layer becomes 12 and coins drop by game mode.
		// The model is then hidden and the state becomes DEAD, where Update waits for
		// DeadTimerCount before DESTROY.
		if(m_Param.IsDead())
		{
			Collider col = gameObject.GetComponent<Collider>();
			if(col != null){
				col.enabled = false;
				col.isTrigger =	false; 
			}
			DeadEffect();
			
			SoundMgr.VoicePlay( SoundID.VO_NOBUSUMA_DEAD );
			
			gameObject.layer = 12;

			if(GameGlobal.GameMode == GameGlobal.NORMAL){
				DropKoban( EnemyGlobal.N_BAKE_KOBAN );
			}
			else{
				DropKoban( EnemyGlobal.BAKE_KOBAN );
			}

			mdl.SetActive(false);
			Ya.TargetDelete(gameObject);

			mTim = 0.0f;
			mState = (int)EToriiState.DEAD;
		}
	}
}
