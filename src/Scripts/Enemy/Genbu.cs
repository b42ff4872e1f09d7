/*
 * Runs the Genbu boss as a state machine driven each frame. Start builds the model from asset
 * bundle entry 0, wires its sphere colliders to hit handlers and creates a BossCtl action picker.
 * Update then dispatches on mState once BossControl reports the fight has started. From idle the
 * boss either turns movobj toward the BossControl object's yaw or, when the picker fires, starts a
 * jump-stomp that spawns a growing shock wave. After the half-HP check it switches to an angry
 * loop of rock volleys and repeated stomps. Guarding swaps the hittable head and weak colliders
 * for a deflecting body collider, and Damage starts the death and victory sequence.
 */
using UnityEngine;

//玄武クラス
public class Genbu : MonsterBase, ISetSystemBridge
{
	//ステート
	enum EGenbuState{
		EG_WAIT,		//AI思考中
		EG_ROT,
		EG_EARTHQUAKE1,	//地震攻撃
		EG_EARTHQUAKE2,
		EG_EARTHQUAKE3,
		EG_EARTHQUAKE4,
		EG_DEF,			//防御
		EG_DEFOUT,
		EG_ROCKST,		//岩出現
		EG_ROCKMAKE,
		EG_ROCKEND,
		EG_IKARI,		//怒り
		EG_DEAD,		//撤退
		EG_DEADSHAKE,
		EG_END
	}
	
	private GameObject target;			//追従先
	/// <summary>
	/// Fixed pool of up to mSonicMax live shock waves; a null slot is free, AddSonic fills slots
	/// and SonicExe clears them.
	/// </summary>
	private GameObject[] sonic;			//地震波
	private int mSonicMax = 10;			//最大数
	private GameObject mWeekColli;		//弱点
	private GameObject mHeadColli;		//頭部
	private GameObject mBodyColli;		//胴体（防御時
	private int mState;					//内部ステート
	private int mAtkState;				//攻撃ステート
	private float mNextAngle;			//次移動点
	private bool mGuardFlg;				//防御中
	private float mGuardTim;			//防御時間
	private float mGuardLim = 2.0f;		//防御限界
	private float mGravity = 20.0f;		//重力
	private BossCtl mBossCtl;			//ボス用AI
	/// <summary>
	/// Vertical speed of the model in units per second, integrated by JumpExe; positive rises,
	/// negative falls.
	/// </summary>
	private float mJumpValue;			//出力値
	/// <summary>
	/// True while the wave pool may hold a live wave; SonicExe clears it once every slot is null.
	/// </summary>
	private bool mSonicFlg;				//地震波稼働中
	/// <summary>
	/// Shared timer used by both the rock sequence and the death sequence; each of them resets it
	/// before use.
	/// </summary>
	private float mTim;					//時間保存
	private float mSonicMov = 0.1f;		//地震波移動量
	private int mIwaState;				//岩出現ステート
	private bool mIkariMode;			//怒り部
	/// <summary>
	/// 0 starts a rock volley and 1 repeats stomps, as read by IkariModeExe.
	/// </summary>
	private int mIkariState;			//怒りステート
	/// <summary>
	/// Stomps landed in angry mode; the third one ends the loop with attack4.
	/// </summary>
	private int mIkariCount;			//怒り移行カウント
	
	/// <summary>
	/// ISetSystemBridge work slots: every getter returns a fixed default and every setter discards
	/// its value, so this boss keeps no bridge data.
	/// </summary>
	public int WorkInt1 { get { return 0; } set {} }
	public int WorkInt2 { get { return 0; } set {} }
	public int WorkInt3 { get { return 0; } set {} }
	public int WorkInt4 { get { return 0; } set {} }
	public int WorkInt5 { get { return 0; } set {} }
	public int WorkInt6 { get { return 0; } set {} }
	public float WorkFloat1 { get { return 0.0f; } set {} }
	public float WorkFloat2 { get { return 0.0f; } set {} }
	public float WorkFloat3 { get { return 0.0f; } set {} }
	public float WorkFloat4 { get { return 0.0f; } set {} }
	public float WorkFloat5 { get { return 0.0f; } set {} }
	public float WorkFloat6 { get { return 0.0f; } set {} }
	public string WorkString1 { get { return string.Empty; } set {} }
	public string WorkString2 { get { return string.Empty; } set {} }
	public string WorkString3 { get { return string.Empty; } set {} }

	// Use this for initialization
	void Start () 
	{
		// HP comes from different constants for normal and other modes, and m_Param is created
		// before base.Start is called.
		if(GameGlobal.GameMode == GameGlobal.NORMAL){
			m_Param = new MonsterParam(EnemyGlobal.N_GEN_HP);
		}else{
			m_Param = new MonsterParam(EnemyGlobal.GEN_HP);
		}
		m_Param.IkariEnable();
		base.Start();
		
		// The model is instantiated from asset bundle entry 0 and parented with zero local offset
		// and unit scale, so JumpExe can move it vertically relative to the boss root.
		GameObject mdlasb = AsbUtil.GetAsbGameObject(gameObject,0);
		mdl = (GameObject)GameObject.Instantiate(mdlasb);
		mdl.transform.parent = gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;
		mdl.transform.localScale = Vector3.one;
	
		//コライダ取得
		SphereCollider[] colliders = gameObject.GetComponentsInChildren<SphereCollider>();
		// Each sphere collider is moved under the model so it follows the jump and gets a
		// MonsterColli relay. Body goes to layer 13 and deflects through BodyHit. Head and any
		// other name go to layer 8 and take damage through HeadHit, and the last collider with
		// another name is kept as the weak point.
		foreach(SphereCollider c in colliders){
			c.gameObject.transform.parent = mdl.transform;
			MonsterColli mo = c.gameObject.AddComponent<MonsterColli>();
			if(c.gameObject.name.CompareTo("Body") == 0){
				mBodyColli = c.gameObject;
				c.gameObject.layer = 13;
				mo.SetTrg(BodyHit);
			}else if(c.gameObject.name.CompareTo("Head") == 0){
				mHeadColli = c.gameObject;
				c.gameObject.layer = 8;
				mo.SetTrg(HeadHit);
			}else{
				mWeekColli = c.gameObject;
				c.gameObject.layer = 8;
				mo.SetTrg(HeadHit);				
			}
		}
		//初期ステート設定
		mBodyColli.SetActive(false);
		mHeadColli.SetActive(true);
		mIkariState = 0;
		mIkariMode = false;
		mGuardFlg = false;
		mPreAnim = "idle";
		
		//地震波初期化
		sonic = new GameObject[mSonicMax];
		for (int i = 0; i < mSonicMax; ++i){
			sonic[i] = null;
		}
		
		//追従先設定
		movobj = SetSystemMgr.GetSetObject(gameObject).gameObject;
		//AI設定
		mBossCtl = new BossCtl(1);
		//歩行速度設定
		mBossCtl.SetSpd(2.0f);
		mState = (int)EGenbuState.EG_WAIT;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Nothing runs, not even damage, until the boss fight has started.
		if(BossControl.IsStart() == false){
			return;
		}
		// Damage and skill checks run every frame before the state step, and SonicExe runs after
		// it in every state, including death.
		DamageExe();
		SkillDamage();
		switch(mState)
		{
		case (int)EGenbuState.EG_WAIT:
			GenbuAI();
			break;
		case (int)EGenbuState.EG_ROT:
			Rot();
			break;
		case (int)EGenbuState.EG_EARTHQUAKE1:	//ストンプジャンプ1
			// The stomp starts only after the attack1 step animation has finished.
			if(mdl.animation.isPlaying == false){
				EarthQuakeJump();
			}
			break;
		case (int)EGenbuState.EG_EARTHQUAKE2:	//ストンプジャンプ2
			EarthQuakeUp();
			break;
		case (int)EGenbuState.EG_EARTHQUAKE3:	//ストンプジャンプ3
			EarthQuakeDown();
			break;
		case (int)EGenbuState.EG_EARTHQUAKE4:	//ストンプジャンプ4
			EarthQuakeEnd();
			break;
		case (int)EGenbuState.EG_DEF:			//防御
			Def();
			break;
		case (int)EGenbuState.EG_DEFOUT:		//防御終了
			DefOut();
			break;
		case (int)EGenbuState.EG_ROCKST:	//岩出現
			// mGuardTim was reset by RockStart, so the boss holds the guard pose for 1 s before
			// the rock animation starts.
			mGuardTim += Time.deltaTime;
			if(mGuardTim >= 1.0f){
				ChangeMotion("iwafurasi");	
				mState = (int)EGenbuState.EG_ROCKMAKE;
			}
			break;
		case (int)EGenbuState.EG_ROCKMAKE:	//岩生成
			// RockExe spawns rocks on its own timer while iwafurasi plays; any rock not yet
			// spawned when the animation ends is skipped.
			RockExe();
			if(IsAnimationEnd()){
				BossSound.SEPlay(SoundID.GENBU_NECK_OUT,0.2f);
				ChangeMotion("guardRelease",0.0f);
				mState = (int)EGenbuState.EG_ROCKEND;
			}
			break;
		case (int)EGenbuState.EG_ROCKEND:
			if(IsAnimationEnd()){
				mBodyColli.SetActive(false);
				mHeadColli.SetActive(true);
				mWeekColli.SetActive(true);
				mGuardFlg = false;
				ChangeMotion("idle");
				//ステート生成
				if(mIkariMode){
					mState = (int)EGenbuState.EG_IKARI;	//怒りステート
				}else{
					mState = (int)EGenbuState.EG_WAIT;
				}
			}
			break;
		case (int)EGenbuState.EG_IKARI:		//怒りステートに移行
			IkariModeExe();
			break;
		case (int)EGenbuState.EG_DEAD:		//死亡
			Dead();
			// Gravity keeps dropping the model if death came mid-jump; Dead moves on to
			// EG_DEADSHAKE in the same frame.
			Gravity();
			break;
		case (int)EGenbuState.EG_DEADSHAKE:	//死亡演出
			mTim += Time.deltaTime;	//演出時間加算
			// Victory shows only once the model has landed and at least 0.5 s of shake have
			// passed; EG_END then does nothing.
			if(Gravity() && mTim >= 0.5f){
				BossSound.BgmStop();
				Sequence.BossResult();
				SoundMgr.SEPlay(SoundID.SE_IYO);
				ResultTextUI.In(ResultTextUI.VICTORY);
				mState = (int)EGenbuState.EG_END;
			}
			break;
		case (int)EGenbuState.EG_END:
			break;	
		default:
			break;
		}
		SonicExe();	//波動処理
	}
	
	/// <summary>
	/// 玄武　AI
	/// </summary>
	private void GenbuAI()
	{
		mBossCtl.Update();
		// Turning has priority: while the yaw difference is out of range, the action picker is not
		// checked.
		if(IsRotStart()){			//回転開始
			RotStart();
		}else if(mBossCtl.IsAction()){	
			// The half-HP check runs only when an action is due, and it enters angry mode without
			// ReStart. In normal mode mIkariState is forced to 1, so the angry loop skips the rock
			// volley.
			if(IsHPHalf()){	//怒りです
				m_Param.IkariStart();
				mIkariCount = 0;
				mIkariMode = true;
				if(GameGlobal.GameMode == GameGlobal.NORMAL){
					mIkariState = 1;	//ノーマル難易度専用
				}
				mState = (int)EGenbuState.EG_IKARI;
				return;
			}
			int action =  mBossCtl.GetActNo();
			switch(action){	//アクション取得
			// Action 0 is the only one handled; any other number just re-picks.
			case 0:	//エアスト^
				EarthQuakeStart();
				break;
			default:
				break;
			}			
			mBossCtl.ReStart();	//再選択
		}
	}
	
	/// <summary>
	/// 待機モーション変更
	/// </summary>
	private void WaitMotion()
	{
		ChangeMotion("idle");
		mState =  (int)EGenbuState.EG_WAIT;
	}
	
	/// <summary>
	/// 回転チェック
	/// </summary>
	/// <returns>回転可能</returns>
	private bool IsRotStart()
	{
		bool ret = false;
		//回転チェック
		Vector3 movP = movobj.transform.localEulerAngles;
		Vector3 objP = BossControl.GetObject().transform.localEulerAngles;
		// Turning starts when the difference is below -45 or at least 60: -50 or 60 triggers it,
		// while -45 or 59 does not.
		float sub = Util.SubAngDeg(objP.y,movP.y);
		if(sub < -45.0f){		//左回転限界角
			ret = true;
		}
		if(sub >= 60.0f){		//右回転限界角
			ret = true;
		}
		return ret;
	}
	
	/// <summary>
	/// 回転開始
	/// </summary>
	private void RotStart()
	{
		ChangeMotion("run");
		Vector3 objP = BossControl.GetObject().transform.localEulerAngles;
		mNextAngle = objP.y + 45.0f;	//回転後の移動点
		mState = (int)EGenbuState.EG_ROT;	//回転ステートに移行
	}
	
	/// <summary>
	/// 回転
	/// </summary>
	private void Rot()
	{
		Vector3 move = movobj.transform.localEulerAngles;
		Vector3 bossnode = BossControl.GetObject().transform.localEulerAngles;
		// Turns at three times the boss speed in the direction of the difference's sign. It stops
		// once the difference falls in [-45, 0), so a positive difference keeps turning until it
		// crosses zero.
		float sub = Util.SubAngDeg(bossnode.y,move.y);
		//回転目標値と亀の角差分を取って回転する
		if(sub < 0.0f){
			move.y -= BossControl.GetSpeed()*3.0f*Time.deltaTime;
		}else{
			move.y += BossControl.GetSpeed()*3.0f*Time.deltaTime;
		}
		if(sub < 0.0f && sub >= -45.0f){ //回転限界角チェック
			WaitMotion();
		}
		movobj.transform.localEulerAngles = move;
	}
	
	/// <summary>
	/// 地震攻撃開始
	/// </summary>
	private void EarthQuakeStart()
	{
		ChangeMotion("attack1");	//前ステップ
		mState = (int)EGenbuState.EG_EARTHQUAKE1;
	}

	/// <summary>
	/// 地震攻撃で引っかかったらジャンプする
	/// </summary>
	private void EarthQuakeJump()
	{
		//ジャンプパラメータ
		if(mIkariMode){
			mJumpValue = 10.0f;
		}else{
			mJumpValue = 10.0f;
		}
		BossSound.SEPlay(SoundID.GENBU_ATTACK1);
		ChangeMotion("attack2");	//ジャンプ上
		mState = (int)EGenbuState.EG_EARTHQUAKE2;
	}
	
	/// <summary>
	/// ストンプジャンプ処理
	/// </summary>
	/// <returns>移動終了</returns>
	private bool JumpExe()
	{
		bool ret = false;
		if(mIkariMode){
			// Applies gravity to speed, then speed to height. Starting at 10 with gravity 20, the
			// rise stops after 0.5 s at about 2.5 units and the model lands near 1 s.
			mJumpValue -= mGravity * 1.0f * Time.deltaTime;	//重力加速度
		}else{
			mJumpValue -= mGravity * Time.deltaTime;	//重力加速度
		}
		Vector3 mdlP = mdl.transform.localPosition;
		if(mIkariMode){
			mdlP.y += mJumpValue * 1.0f * Time.deltaTime;	//重力加算
		}else{
			mdlP.y += mJumpValue * Time.deltaTime;	//重力加算
		}
		// Landing clamps y to 0 and returns true without resetting mJumpValue, so every jump must
		// set its own starting speed.
		if(mdlP.y <= 0.0f){		//床チェック
			mdlP.y = 0.0f;
			ret = true;
		}
		mdl.transform.localPosition = mdlP;
		return ret;
	}
	
	/// <summary>
	/// 地震攻撃ジャンプ中
	/// </summary>
	private void EarthQuakeUp()
	{
		JumpExe();
		// Switches to the falling animation at the apex, when the speed turns negative.
		if(mJumpValue < 0.0f){
			ChangeMotion("attack3");
			mState = (int)EGenbuState.EG_EARTHQUAKE3;
		}
	}
	
	/// <summary>
	/// 地震攻撃ジャンプ着地
	/// </summary>
	private void EarthQuakeDown()
	{
		if(JumpExe()){
			//地震波生成
			EffectMgr.PlayOneShot(EffectMgr.PRIVATE,EffectMgr.GENBU_ATK_EFF, gameObject);
			BossSound.SEPlay(SoundID.GENBU_ATTACK2);
			CameraMgr.Shake(CameraMgr.eCamID.Main,0,0.5f,0.1f);
			
			// The wave prefab is asset bundle entry 1, spawned at the boss root and grown by
			// SonicExe.
			GameObject s = AsbUtil.GetAsbGameObject(gameObject,1);
			GameObject wave = (GameObject)GameObject.Instantiate(s);
			wave.transform.parent = gameObject.transform;
			wave.transform.localPosition = Vector3.zero;
			mSonicFlg = true;
			//波動ストック登録
			AddSonic(wave);
			// In angry mode each landing goes straight back to EG_IKARI for another jump. The
			// third landing plays attack4 and returns to idle through EarthQuakeEnd.
			if(mIkariMode){
				mIkariCount++;
				if(mIkariCount >= 3){
					mIkariCount = 0;
					ChangeMotion("attack4");
					mState = (int)EGenbuState.EG_EARTHQUAKE4;
				}else{				
					mState = (int)EGenbuState.EG_IKARI;
				return;
				}
			}else{
				ChangeMotion("attack4");
				mState = (int)EGenbuState.EG_EARTHQUAKE4;
			}		
		}
	}
	
	/// <summary>
	/// 地震攻撃終了
	/// </summary>
	private void EarthQuakeEnd()
	{
		if(!mdl.animation.isPlaying){
			BossSound.SEPlay(SoundID.GENBU_ATTACK3);
			WaitMotion();
		}
	}
	
	/// <summary>
	/// 防御開始
	/// </summary>
	private void DefStart()
	{
		// While mGuardFlg is set, body hits deflect, HeadHit ignores hits and SkillDamage skips
		// skill checks.
		mGuardFlg = true;
		mBodyColli.SetActive(true);
		mHeadColli.SetActive(false);
		mWeekColli.SetActive(false);
		BossSound.SEPlay(SoundID.GENBU_NECK_IN,0.25f);
		mGuardTim = 0.0f;
		ChangeMotion("guard");
		mState =  (int)EGenbuState.EG_DEF;
	}
	
	/// <summary>
	/// 防御開始中
	/// </summary>
	private void Def()
	{
		mGuardTim += Time.deltaTime;
		// After mGuardLim seconds (2 s) the release animation plays; DefOut restores the colliders
		// when it ends.
		if(mGuardTim >= mGuardLim){
			BossSound.SEPlay(SoundID.GENBU_NECK_OUT,0.2f);
			ChangeMotion("guardRelease",0.0f);
			mState =  (int)EGenbuState.EG_DEFOUT;
			mGuardTim = 0.0f;
		}
	}
	
	/// <summary>
	/// 防御終了
	/// </summary>
	private void DefOut()
	{
		if(mdl.animation.isPlaying == false){
			mBodyColli.SetActive(false);
			mHeadColli.SetActive(true);
			mWeekColli.SetActive(true);
			mGuardFlg = false;
			WaitMotion();	
		}
	}
	/// <summary>
	/// 岩出現開始
	/// </summary>
	private void RockStart()
	{
		// Same collider swap as DefStart; mIwaState 0 makes RockExe begin its volley.
		mBodyColli.SetActive(true);
		mHeadColli.SetActive(false);
		mWeekColli.SetActive(false);
		BossSound.SEPlay(SoundID.GENBU_NECK_IN,0.25f);
		mGuardTim = 0.0f;
		mTim = 0.0f;
		mGuardFlg = true;
		mIwaState = 0;
		ChangeMotion("guard");
		mState =  (int)EGenbuState.EG_ROCKST;
	}
	
	/// <summary>
	/// 岩生成
	/// </summary>
	private void RockExe()
	{
		// Because mTim resets at each spawn, the three rocks appear 1.2 s, 2.5 s and 3.8 s after
		// the volley starts; mIwaState 3 does nothing more.
		switch(mIwaState)
		{
		case 0:
			mTim += Time.deltaTime;
			if(mTim >= 1.2f){
				mTim = 0.0f;
				RockMake();
				mIwaState++;
			}
			break;
		case 1:
			mTim += Time.deltaTime;
			if(mTim >= 1.3f){
				mTim = 0.0f;
				RockMake();
				mIwaState++;
			}
			break;
		case 2:
			mTim += Time.deltaTime;
			if(mTim >= 1.3f){
				mTim = 0.0f;
				RockMake();
				mIwaState++;
			}
			break;
		}
	}
	
	/// <summary>
	/// 岩出現
	/// </summary>
	private void RockMake()
	{
		BossSound.SEPlay(SoundID.GENBU_IWABOM);
		// The rock prefab is asset bundle entry 2, placed at the world position of the model's
		// iwa_null child, and GenbuIwa drives it from then on.
		GameObject iwa = (GameObject)GameObject.Instantiate(AsbUtil.GetAsbGameObject(gameObject,2));
		iwa.transform.localPosition = Vector3.zero;
		//岩出現座標を取得
		iwa.transform.position = Util.FindChild(mdl.transform,"iwa_null").position;
		iwa.AddComponent<GenbuIwa>();
	}
	
	/// <summary>
	/// 怒りステート移行
	/// </summary>
	private void IkariModeExe()
	{
		// Case 0 runs once and advances to 1; case 1 starts a new stomp each time the state is
		// re-entered.
		switch(mIkariState)
		{
		case 0:	//岩出現
			RockStart();
			mIkariState++;
			break;
		case 1:	//ストンプ式地震攻撃
			EarthQuakeJump();
			break;
		}
	}

	/// <summary>
	/// 死亡
	/// </summary>
	private void Dead()
	{
		mTim = 0.0f;
		//画面を揺らす
		CameraMgr.Shake(CameraMgr.eCamID.Main,1.0f);
		mState =  (int)EGenbuState.EG_DEADSHAKE;
	}
	
	/// <summary>
	/// 撤退時重力
	/// </summary>
	/// <returns>移動終了</returns>
	private bool Gravity()
	{
		return JumpExe();	//重力処理
	}
	
	/// <summary>
	/// 地震波追加
	/// </summary>
	/// <param name="s"> 地震波オブジェクト</param>
	private void AddSonic(GameObject s)
	{
		// Stores the wave in the first free slot. If all ten slots are taken, the wave is not
		// tracked, so SonicExe never grows or destroys it.
		for (int i = 0; i < mSonicMax; ++i){
			if(sonic[i] == null){
				sonic[i] = s;
				break;
			}
		}
	}
	
	/// <summary>
	/// 地震波挙動
	/// </summary>
	private void SonicExe()
	{
		if(mSonicFlg){
			//稼働している場合
			int i = 0;
			foreach(GameObject s in sonic){
				if(s != null){
					//波の大きさを更新し範囲内なら削除する
					Vector3 scale  =s.transform.localScale;
					scale.x += mSonicMov*Time.deltaTime;
					scale.y += mSonicMov*Time.deltaTime;
					s.transform.localScale = scale;
					if(scale.x >= 0.3f){
						Destroy(s);
						sonic[i] = null;
					}
				}
				i++;
			}
			// mSonicFlg is cleared only when the pool is empty, which stops these checks until the
			// next stomp.
			bool flg = true;
			for (i = 0; i < mSonicMax; ++i){
				if(sonic[i] != null){	//まだ稼働している
					flg = false;
				}
			}
			if(flg){	//波動移動終了
				mSonicFlg = false;
			}
		}
	}
	
	/// <summary>
	/// 頭部ヒット
	/// </summary>
	/// <param name="collider"> 飛来したソニック</param>
	private void HeadHit(Collider collider)
	{
		// Only ya-tagged projectiles whose Sonic targets the head or weak collider count. While
		// guarding or dead, the projectile loses its target instead of dealing damage.
		if(collider.gameObject.tag.CompareTo("ya") == 0){
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			if(sonic != null){
				if((sonic.GetTraget() == mHeadColli) || (sonic.GetTraget() == mWeekColli)){
					if(mGuardFlg || m_Param.IsDead()){	//消去済み
						sonic.SetTarget(null);
						return;
					}
					sonic.Delete();				//ヒット確定
					Damage(PlayerMgr.AtkDamage(),true); //ダメージ処理
				}
			}
		}	
	}
	
	/// <summary>
	/// 胴体ヒット
	/// </summary>
	/// <param name="collider"> 飛来したソニック</param>
	private void BodyHit(Collider collider)
	{
		if(collider.gameObject.tag.CompareTo("ya") == 0){
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			if(sonic != null){
				if(m_Param.IsDead()){	//消去済み
					sonic.SetTarget(null);
					return;
				}
				SoundMgr.SEPlay(SoundID.SE_HAJIKU);
				// The projectile is made solid, unparented and stopped, so it stays in the scene
				// instead of being deleted.
				collider.isTrigger = false;	//ソニックは消えない
				collider.gameObject.transform.parent = null;
				sonic.MovDisable(); 	//停止		
			}
		}	
	}
	
	/// <summary>
	/// スキル判定
	/// </summary>
	private void SkillDamage()
	{
		if(mGuardFlg == false){
			SkillCheck();
		}
	}

	/// <summary>
	/// ダメージ処理
	/// </summary>
	/// <param name="dmg"> ダメージ値</param>
	/// <param name="hit"> ノックバック許可</param>
	protected override void Damage(int dmg,bool hit = false)
	{
		// Every hit plays a sound and reduces HP. On death, all three colliders and the targeting
		// entry are turned off, koban drop according to difficulty, and the player is made
		// invincible.
		SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);
		DamageStart();
		m_Param.CalcHp(dmg);
		if(m_Param.IsDead()){	//撤退シーケンスへ
			BossControl.Dead();
			mHeadColli.GetComponent<Collider>().enabled = false;
			mBodyColli.GetComponent<Collider>().enabled = false;
			mWeekColli.GetComponent<Collider>().enabled = false;
			Ya.TargetDelete(gameObject);
			EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.DEAD_EFF, gameObject);
			BossSound.SEPlay(SoundID.GENBU_DEAD);
			//コバン出現                                           
			if(GameGlobal.GameMode == GameGlobal.NORMAL){
				DropKoban(EnemyGlobal.N_GEN_KOBAN);
			}else{
				DropKoban(EnemyGlobal.GEN_KOBAN);
			}
			ChangeMotion("deth");
			PlayerMgr.Muteki();
			mState = (int) EGenbuState.EG_DEAD;
		}
	}
}
