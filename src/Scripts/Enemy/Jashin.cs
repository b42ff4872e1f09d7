/*
 * Runs a boss that copies the pose of a scene node and, once the fight has started, steps a
 * per-frame state machine over three attacks: a hand press, an eye beam and a rock throw. Start
 * loads the model, routes hits on the weak-point collider to WeekHit, and creates a BossCtl, which
 * JashinAI polls to choose the next attack. The hand press and eye beam spawn markers; if
 * IsMarkerBreak reports them broken, the attack is cancelled and the boss takes damage, and
 * otherwise the attack lands. The rock throw spawns JashinRock objects on a timer. Once HP is
 * gone, the next attack is forced to be a hand press, and a miss on that press leads into the
 * death sequence.
 */
using UnityEngine;

public class Jashin : MonsterBase, ISetSystemBridge {
	private GameObject target;
	private GameObject node;
	private GameObject beam_eff_R;
	private GameObject beam_eff_L;
	/// <summary>
	/// These finger node names are where the hand-press markers go. The array length (9) also sets
	/// the marker count and the amount passed to Damage on a miss.
	/// </summary>
	private string[] yubi_null = new string[9] { "yubi_null001","yubi_null002","yubi_null003","yubi_null004","yubi_null005","yubi_null006","yubi_null011","yubi_null012","yubi_null013", };
	private string[] eye_null = new string[2] { "eye_L","eye_R", };
	private GameObject mColli = null;
	private EffectObj mBeamReadyL = null;
	private EffectObj mBeamReadyR = null;
	private Vector3 mBeamNext = Vector3.zero;

	/// <summary>
	/// A value of 0 means EyeBeamExe is still waiting for the marker delay; 1 means the markers are
	/// live.
	/// </summary>
	private int mBeamState = 0;
	private float mBeamMarkTim = 0.0f;
	private float mBombTim = 0.0f;
	private Vector3 mBeamOld = Vector3.zero;
	/// <summary>
	/// mHandPress and mBeamFlg are true while markers are live. SkillDamage uses them to choose
	/// between clearing markers and SkillCheck.
	/// </summary>
	private bool mBeamFlg = false;
	/// <summary>
	/// This is the fraction of the eye-to-target distance that the beam tip has covered. It grows
	/// by 3 per second, so it reaches 1.0 (the target) after about 0.33 s and about 1.5 when the
	/// beam is removed at 0.5 s.
	/// </summary>
	private float mBeamVecValue = 0.0f;

	private BossCtl mBossCtl = null;
	private bool mHandPress = false;
	/// <summary>
	/// Holds an EAct value stored as an int.
	/// </summary>
	private int mState = 0;
	private float mTim = 0.0f;

	private int mIwaState = 0;
	private float mIwaTim = 0.0f;
	private int mIwaIndex = 0;
	/// <summary>
	/// Points to one of the two 10-entry tables below. Each entry gives a rock type: 0 makes a
	/// small rock with 1 HP and 1 makes a large rock with 10 HP.
	/// </summary>
	private int[] mIwaTbl = null;
	private int[] mIwaTypeTbl1 = new int[10]{ 0,1,0,0,1,0,1,1,0,1,};
	private int[] mIwaTypeTbl2 = new int[10]{ 1,0,1,1,0,1,0,0,1,0,};
	/// <summary>
	/// Holds one JashinRock TargetNode index per rock: 0 is the player node and 1 to 5 are rock
	/// targets.
	/// </summary>
	private int[] mIwaTarget = null;
	private string mIwaNode = "J_yubiL03_01";

	/// <summary>
	/// Set when the AI starts an attack with HP already at zero. A miss on that attack goes to DEAD
	/// instead of a reject state.
	/// </summary>
	private bool mLastAtk = false;

	private enum EAct {
		NONE = 0,
		HAND_PRESS,
		HAND_PRESS2,
		HAND_PRESS_REJECT,
		IWA_THROW,
		EYE_BEAM,
		EYE_BEAM_ATK,
		EYE_BEAM_REJECT,
		DEAD,
		DEADACT,
		DESTROY,
	};

	/// <summary>
	/// These bridge properties hold no state: every getter returns zero or an empty string, and
	/// every setter ignores its value.
	/// </summary>
	public int WorkInt1 {
		get { return 0; }
		set { }
	}
	public int WorkInt2 {
		get { return 0; }
		set { }
	}
	public int WorkInt3 {
		get { return 0; }
		set { }
	}
	public int WorkInt4 {
		get { return 0; }
		set { }
	}
	public int WorkInt5 {
		get { return 0; }
		set { }
	}
	public int WorkInt6 {
		get { return 0; }
		set { }
	}
	public float WorkFloat1 {
		get { return 0.0f; }
		set { }
	}
	public float WorkFloat2 {
		get { return 0.0f; }
		set { }
	}
	public float WorkFloat3 {
		get { return 0.0f; }
		set { }
	}
	public float WorkFloat4 {
		get { return 0.0f; }
		set { }
	}
	public float WorkFloat5 {
		get { return 0.0f; }
		set { }
	}
	public float WorkFloat6 {
		get { return 0.0f; }
		set { }
	}
	public string WorkString1 {
		get { return string.Empty; }
		set { }
	}
	public string WorkString2 {
		get { return string.Empty; }
		set { }
	}
	public string WorkString3 {
		get { return string.Empty; }
		set { }
	}
	
	// Use this for initialization
	void Start () {
		node = BossControl.GetNode("BossNode");
		// The starting HP depends on the game mode and must be set before base.Start.
		if (GameGlobal.GameMode == GameGlobal.NORMAL) {
			m_Param = new MonsterParam(EnemyGlobal.N_JA_HP);
		}else{
			m_Param = new MonsterParam(EnemyGlobal.JA_HP);
		}
		base.Start();

		// モデルをデータ化
		GameObject mdlAsb = AsbUtil.GetAsbGameObject(gameObject,0);
		mdl = Instantiate(mdlAsb) as GameObject;
		mdl.transform.parent = gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;

		// ダメージコリジョン
		Collider collider = gameObject.GetComponentInChildren<Collider>();
		MonsterColli colli = collider.gameObject.AddComponent<MonsterColli>();
		// Moving the collider under the model makes it follow the animated model. MonsterColli
		// then forwards its hits to WeekHit.
		collider.gameObject.transform.parent = mdl.transform;
		colli.SetTrg(WeekHit);
		mColli = collider.gameObject;

		mBeamFlg = false;
		mHandPress = false;
		mLastAtk = false;

		mBossCtl = new BossCtl(BossCtl.eChara.JASHIN);
		movobj = SetSystemMgr.GetSetObject(gameObject).gameObject;
		mState = (int)EAct.NONE;
	}
	
	// Update is called once per frame
	void Update () {

		// Until the fight starts, nothing runs, including damage handling and following the node.
		if(!BossControl.IsStart()){
			return;
		}

		DamageExe();
		//プレイヤーの位置に合わせる
		PlayerAfter();
		// スキル判定
		SkillDamage();

		switch(mState){
			case (int)EAct.NONE:
				JashinAI();				
				break;
			case (int)EAct.HAND_PRESS:
				// HandPressExe returns true only when the press animation ends without the markers
				// breaking. A marker break changes mState inside the call.
				if(HandPressExe()){
					GameObject obj = BossControl.GetNode();
					EffectObj eff = EffectMgr.PlayOneShot(EffectMgr.PRIVATE,EffectMgr.JASHIN_SMORK,obj,0.2f);			
					BossSound.SEPlay(SoundID.JASHIN_HANDPRESS);
					CameraMgr.Shake(CameraMgr.eCamID.Main,0.5f,1.5f,0.5f);
					BossControl.DamageOn(0.5f,2.0f);
					ChangeMotion("L_handpress2");
					mState = (int)EAct.HAND_PRESS2;
				}
				break;
			case (int)EAct.HAND_PRESS2:
				if(IsAnimationEnd()){
					ChangeMotion("idle");
					mState = (int)EAct.NONE;
				}
				break;
			case (int)EAct.HAND_PRESS_REJECT:
				if(IsAnimationEnd()){
					ChangeMotion("idle");
					mState = (int)EAct.NONE;
				}
				break;
			case (int)EAct.IWA_THROW: // 岩投げ
				IwaExe();
				if(IsAnimationEnd()){
					ChangeMotion("idle");
					mState = (int)EAct.NONE;
				}
				break;
			case (int)EAct.EYE_BEAM: // 目ビーム
				// The beam fires only when EyeBeamExe returns true at the end of the eye1
				// animation.
				if(EyeBeamExe()){
					Beam();
					ChangeMotion("eye2");
					mState = (int)EAct.EYE_BEAM_ATK;
				}
				break;
			case (int)EAct.EYE_BEAM_ATK: // 目ビーム
				BeamExe();
				if(IsAnimationEnd()){
					ChangeMotion("idle");
					mState = (int)EAct.NONE;
				}
				break;
			case (int)EAct.EYE_BEAM_REJECT:
				if(IsAnimationEnd()){
					ChangeMotion("idle");
					mState = (int)EAct.NONE;
				}
				break;
			// This state lasts a single frame: it starts the victory effects and hands off to
			// DEADACT.
			case (int)EAct.DEAD: // 撃破
				CameraMgr.Shake(CameraMgr.eCamID.Main,0.0f,6.0f,0.5f);
				BossSound.BgmStop();
				GameUI.UIDisable();
				BossSound.SEPlay(SoundID.JASHIN_DEAD);
				ResultTextUI.In(ResultTextUI.VICTORY);
				mTim = 0.0f;
				mState = (int)EAct.DEADACT;
				break;
			case (int)EAct.DEADACT: // 撃破演出
				mTim += Time.deltaTime;
				// After 5 s the game saves and loads the next scene. DESTROY then does nothing, so
				// this runs only once.
				if(mTim >= 5.0f){
					GameGlobal.ClearSave();		
					Sequence.NextScene();
					mState = (int)EAct.DESTROY;
				}
				break;
			case (int)EAct.DESTROY:
				break;
		}

		// Every animation is forced to 0.3 speed each frame, which slows every wait that depends
		// on IsAnimationEnd.
		foreach (AnimationState state in mdl.animation) {
			state.speed = 0.3f;
		}
	}
	
	private void PlayerAfter(){
		if(node == null){
			return;
		}
		Vector3 pos = node.transform.position;
		Quaternion rot = node.transform.rotation;

		transform.position = pos;
		transform.rotation = rot;
	}
	
	// 攻撃AI
	private void JashinAI(){

		// The controller only ticks while the boss is idle. ReStart runs after each normal pick
		// but not after the final forced press.
		mBossCtl.Update();
		if(mBossCtl.IsAction()){

			if(m_Param.IsDead()){
				mLastAtk = true;
				HandPressStart();
				return;
			}

			// Act numbers 0, 1 and 2 map to the three attacks. Any other number starts nothing,
			// but ReStart is still called.
			switch(mBossCtl.GetActNo()){
				case 0: HandPressStart(); break;
				case 1: EyeBeamStart(); break;
				case 2: IwaThrow(); break;
			}
			mBossCtl.ReStart();
		}
	}
	
	//　ハンドプレス開始
	private void HandPressStart(){
		mHandPress = true;
		ChangeMotion("L_handpress1");
		MarkerInit(yubi_null.Length,yubi_null,2.0f,MarkerHit);
		SetMarkerScale(new Vector3(15.0f,15.0f,15.0f));
		MarkerStart();
		mState = (int)EAct.HAND_PRESS;
	}
	
	//　ハンドプレス実行
	private bool HandPressExe(){
		bool end = false;
		MarkerExe();
		// The marker break is checked before the animation end, so a break on the last frame
		// counts as a miss.
		if(IsMarkerBreak()){
			HandPressMiss();
			return false;
		}

		if(IsAnimationEnd()){
			mHandPress = false;
			MarkerDelete();
			end = true;
		}
		return end;
	}
	
	// マーカー見逃した
	private void HandPressMiss(){
		mHandPress = false;
		BossSound.SEPlay(SoundID.JASHIN_MARKBREAK);
		// Passes -9, the negated finger-marker count, to Damage.
		Damage(-yubi_null.Length);
		ChangeMotion("L_handpress3");
		if(mLastAtk){
			mState = (int)EAct.DEAD;
		}else{
			mState = (int)EAct.HAND_PRESS_REJECT;
		}
	}
	
	// マーカー被弾
	private void MarkerHit(Collider collider,int param){
		if(collider.gameObject.tag.CompareTo("ya") == 0){
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			if(sonic != null){
				// The hit counts only when the arrow was aimed at this exact marker index; after
				// that the marker is destroyed.
				if(sonic.GetTraget() == GetMarker(param)){
					MarkerHitEffect(GetMarker(param));	
					SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);
					MarkerDestroy(param);
				}
			}
		}
	}

	// 目ビーム開始
	private void EyeBeamStart(){
		ChangeMotion("eye1");
		BossSound.SEPlay(SoundID.JASHIN_EYEMARK,5.0f);
		GameObject obj = Util.FindChild(mdl.transform,"eye_L").gameObject;
		// The charge effects are kept so that Beam or BeamMiss can destroy them later.
		mBeamReadyL = EffectMgr.PlayDelay(EffectMgr.PRIVATE,EffectMgr.JASHIN_TAME,obj,5.0f);
		obj = Util.FindChild(mdl.transform,"eye_R").gameObject;
		mBeamReadyR = EffectMgr.PlayDelay(EffectMgr.PRIVATE,EffectMgr.JASHIN_TAME,obj,5.0f);
		mBeamState = 0;
		mBeamMarkTim = 0.0f;
		mState = (int)EAct.EYE_BEAM;
	}
	
	// 目ビーム実行
	private bool EyeBeamExe(){
		bool end = false;
		switch(mBeamState){
			case 0: // アニメ待ち
				mBeamMarkTim += Time.deltaTime;
				// Markers appear 6.5 s after eye1 starts, with one marker on each eye.
				if(mBeamMarkTim >= 6.5f){
					MarkerInit(eye_null.Length,eye_null,0.5f,MarkerHit);
					SetMarkerScale(new Vector3(15.0f,15.0f,15.0f));
					MarkerStart();
					mBeamFlg = true;
					mBombTim = 0.2f;
					mBeamState++;
				}
				break;
			case 1:
				MarkerExe();
				if(IsMarkerBreak()){
					BeamMiss();
					return false;
				}
				break;
		}
		// The animation end is checked in both sub-states, so if eye1 finishes before 6.5 s the
		// beam fires without any markers having appeared.
		if(IsAnimationEnd()){
			mBeamFlg = false;
			MarkerDelete();
			end = true;
		}
		return end;
	}
	
	// ビーム
	private void Beam(){
		Destroy(mBeamReadyL.gameObject);
		Destroy(mBeamReadyR.gameObject);
		mBeamReadyL = null;
		mBeamReadyR = null;
		GameObject fxBeam = AsbUtil.GetAsbGameObject(gameObject,4);
		beam_eff_R = Instantiate(fxBeam) as GameObject;
		beam_eff_R.transform.parent = Util.FindChild(mdl.transform,"eye_R");
		beam_eff_R.transform.localPosition = Vector3.zero;
		beam_eff_L = Instantiate(fxBeam) as GameObject;
		beam_eff_L.transform.parent = Util.FindChild(mdl.transform,"eye_L");
		beam_eff_L.transform.localPosition = Vector3.zero;
		beam_eff_R.SetActive(true);
		beam_eff_L.SetActive(true);
		// The line width is set to 0.5 and the beam mesh is hidden, so only the LineRenderer is
		// drawn.
		beam_eff_R.GetComponent<LineRenderer>().SetWidth(0.5f,0.5f);
		beam_eff_L.GetComponent<LineRenderer>().SetWidth(0.5f,0.5f);
		GameObject mainR = Util.FindChild(beam_eff_R.transform,"umibouzu_beam1").gameObject;
		mainR.GetComponent<Renderer>().enabled = false;
		GameObject mainL = Util.FindChild(beam_eff_L.transform,"umibouzu_beam1").gameObject;
		mainL.GetComponent<Renderer>().enabled = false;
		mTim = 0.0f;
		mBeamOld = BossControl.GetNode("BeamNode").transform.position;
		BossSound.SEPlay(SoundID.JASHIN_BEAM);
		mBeamVecValue = 0.0f;
	}

	private void BeamExe(){
		if(beam_eff_R == null){
			return;
		}

		mBeamNext = BossControl.GetNode("BeamNode").transform.position;
		mBeamVecValue += 3.0f * Time.deltaTime;
		Vector3 start = Util.FindChild(mdl.transform,"eye_R").gameObject.transform.position;
		Vector3 target = mBeamNext - start;
		// Example: with mBeamVecValue at 0.5, the tip sits halfway from the eye to BeamNode.
		target *= mBeamVecValue;
		target = start + target;
		beam_eff_R.transform.position = target;
		start = Util.FindChild(mdl.transform,"eye_L").gameObject.transform.position;
		target = mBeamNext - start;
		target *= mBeamVecValue;
		target = start + target;
		beam_eff_L.transform.position = target;
		beam_eff_R.transform.LookAt(mBeamNext);
		beam_eff_L.transform.LookAt(mBeamNext);
		// The line runs from the eye to the moving tip and is rebuilt every frame.
		beam_eff_R.GetComponent<LineRenderer>().SetPosition(0,Util.FindChild(mdl.transform,"eye_R").gameObject.transform.position);
		beam_eff_R.GetComponent<LineRenderer>().SetPosition(1,beam_eff_R.transform.position);
		beam_eff_L.GetComponent<LineRenderer>().SetPosition(0,Util.FindChild(mdl.transform,"eye_L").gameObject.transform.position);
		beam_eff_L.GetComponent<LineRenderer>().SetPosition(1,beam_eff_L.transform.position);

		mBeamOld = BossControl.GetNode("BeamNode").transform.position;

		mTim += Time.deltaTime;
		// After 0.5 s of beam, an explosion is triggered and both beams are removed. Later frames
		// leave at the null check above until the animation ends.
		if(mTim >= 0.5f){
			Time.timeScale = 1.0f;
			BossSound.SEPlay(SoundID.JASHIN_BEAMBOMB);
			BeamBombStart(BossControl.GetNode());
			Destroy(beam_eff_R);
			Destroy(beam_eff_L);
			beam_eff_R = null;
			beam_eff_L = null;
		}
	}
	
	// ビーム爆破
	private void BeamBombStart(GameObject parent){
		CameraMgr.Shake(CameraMgr.eCamID.Main,0.0f,0.7f,0.4f);
		GameObject obj = BossControl.GetNode();
		EffectMgr.PlayOneShot(EffectMgr.PRIVATE,EffectMgr.JASHIN_BOMB,obj);
		BossControl.DamageOn(0.0f,0.5f);
	}
	
	private void BeamBomb(){
		mBombTim -= Time.deltaTime;
		if(mBombTim <= 0){
			BeamBombStart(BossControl.GetNode());
			// Pushes the timer far ahead so this explosion happens only once per countdown.
			mBombTim = 10000.0f;
		}
	}
	
	private void BeamMiss(){
		Destroy(mBeamReadyL.gameObject);
		Destroy(mBeamReadyR.gameObject);
		mBeamReadyL = null;
		mBeamReadyR = null;
		mBeamFlg = false;
		BossSound.SEPlay(SoundID.JASHIN_MARKBREAK);
		// Follows the same miss path as HandPressMiss, also passing -9, and then plays eye3.
		Damage(-yubi_null.Length);
		ChangeMotion("eye3");
		if(mLastAtk){
			mState = (int)EAct.DEAD;
		}else{
			mState = (int)EAct.HAND_PRESS_REJECT;
		}
	}
	
	// 岩投げ開始
	private void IwaThrow(){
		BossSound.SEPlay(SoundID.JASHIN_ROCKATTACK1);
		BossSound.SEPlay(SoundID.JASHIN_ROCKATTACK2,5.0f);
		BossSound.SEPlay(SoundID.JASHIN_ROCKATTACK3,6.0f);
		ChangeMotion("L_rock");

		// The integer form of Range excludes the upper bound, so the result is 0 or 1.
		int rnd = Random.Range(0,2);
		mIwaTbl = (rnd == 0) ? mIwaTypeTbl1 : mIwaTypeTbl2;
		mIwaIndex = 0;
		mIwaState = 0;
		// The first rock comes after 5 s; each later one comes 0.5 to 0.7 s after the previous
		// one.
		mIwaTim = 5.0f;
		mIwaTarget = new int[mIwaTbl.Length];
		for(int i = 0; i < mIwaTbl.Length; i++){
			mIwaTarget[i] = -1;
		}
		if(GameGlobal.GameMode == GameGlobal.NORMAL){
			// Aims 2 of the 10 rocks at the player in normal mode and 4 in the other mode.
			IwaTargetMake(2);
		}else{
			IwaTargetMake(4);
		}
		mState = (int)EAct.IWA_THROW;
	}
	
	/// <summary>
	/// Picks num distinct random slots and marks them 0 (the player). The loop only exits once num
	/// empty slots are found, so num must not exceed the array length. The remaining slots get (i %
	/// 5) + 1, cycling 1 to 5; for example, slot 7 gets target 3.
	/// </summary>
	private void IwaTargetMake(int num){
		int cnt = 0;
		while(true){
			int rnd = Random.Range(0,mIwaTarget.Length);
			if(mIwaTarget[rnd] == -1){
				mIwaTarget[rnd] = 0;
				cnt++;
				if(cnt >= num){
					break;
				}
			}
		}

		for(int i = 0; i < mIwaTarget.Length; i++){
			int target = i % 5;
			target++;
			if(mIwaTarget[i] == -1){
				mIwaTarget[i] = target;
			}
		}
	}

	// 攻撃実行
	private void IwaExe(){
		// State 0 counts down and throws, state 1 advances on the next frame, and state 2 (after
		// the tenth rock) does nothing.
		switch(mIwaState){
			case 0:
				mIwaTim -= Time.deltaTime;
				if(mIwaTim <= 0.0f){
					IwaMake(mIwaTbl[mIwaIndex],mIwaTarget[mIwaIndex]);
					mIwaState++;
				}
				break;
			case 1:
				mIwaIndex++;
				if(mIwaIndex >= mIwaTbl.Length){
					mIwaState++;
				}else{
					mIwaTim = Random.Range(0.5f,0.7f);
					mIwaState = 0;
				}
				break;
		}
	}

	// 岩作成
	private void IwaMake(int type,int target){
		GameObject prefab;
		if(type == 0){
			prefab = AsbUtil.GetAsbGameObject(gameObject,2);
		}else{
			prefab = AsbUtil.GetAsbGameObject(gameObject,3);
		}
		GameObject iwaObj = Instantiate(prefab) as GameObject;
		iwaObj.transform.parent = BossControl.GetNode("RockNode1").transform;
		iwaObj.transform.localPosition = Vector3.zero;

		Transform tr = Util.FindChild(this.mdl.transform,mIwaNode);
		// The rock is parented under RockNode1 but placed at the world position of the finger
		// node.
		iwaObj.transform.position = tr.position;

		JashinRock rock = iwaObj.AddComponent<JashinRock>();
		rock.SetType(type);
		rock.SetTarget(target);
		
		// Large rocks also get a different break model.
		if(type == 0){
			rock.SetHp(1);
			rock.SetBreakMdl(Instantiate(AsbUtil.GetAsbEffObject(gameObject,0)) as GameObject);
		}else{
			rock.SetHp(10);
			rock.SetBreakMdl(Instantiate(AsbUtil.GetAsbEffObject(gameObject,1)) as GameObject);
		}
		rock.SetVelocity(new Vector3(0.0f,15.0f,0.0f));
		// マーカー
		rock.SetMarkerObject(Instantiate(AsbUtil.GetAsbGameObject(gameObject,1)) as GameObject);
	}

	/// <summary>
	/// Only arrows aimed at the weak-point collider count. Once HP is gone, the arrow's target is
	/// cleared.
	/// </summary>
	private void WeekHit(Collider collider){
		if(collider.gameObject.tag.CompareTo("ya") == 0){
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			if(sonic != null){
				if(sonic.GetTraget() == mColli){
					Damage(PlayerMgr.AtkDamage());
					sonic.Delete();
					if(m_Param.IsDead()){
						sonic.SetTarget(null);
					}
				}
			}
		}
	}
	
	// ダメージ演出
	protected void Damage(int dmg){
		// Any call, including the negative miss values, plays the hit sound and effect. Reaching
		// zero HP removes the boss as a target.
		SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);
		DamageStart();
		m_Param.CalcHp(dmg);
		if(m_Param.IsDead()){
			Ya.TargetDelete(gameObject);
		}
	}

	// スキル攻撃のやられ判定(LRゲージ)
	private void SkillDamage(){
		// While markers are live, a skill hit removes them instead of going through SkillCheck.
		if(mHandPress || mBeamFlg){
			if(PlayerMgr.IsSkillDmg()){
				MarkerDelete();
			}
		}else{
			SkillCheck();
		}
	}

	private void MarkerHitEffect(GameObject collider){
		GameObject parent = collider.transform.parent.gameObject;
		if(parent != null){
			// The effect is placed on the marker's parent at 5 times size, with its velocity
			// reversed by a factor of -10.
			EffectObj eff = EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.HITMARK_EFF,parent,0.2f);
			eff.SizeScale(5.0f);
			eff.VelocityScale(-10.0f);
		}
	}
}
