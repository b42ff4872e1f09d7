/*
 * A boss fight driven by one state machine that idles until BossControl reports the fight has
 * started. Each frame it first runs damage and skill checks, copies the node's rotation onto the
 * moving object, and advances a separate feather timer. Only then does it act on its current
 * state. While idle, BossCtl picks one of two attacks: a rising flight that rains feathers from
 * RainNode points, or a ground attack that drops one volley from HaneNode points. Each attack arms
 * mHaneState so HaneExe spawns SuzakuHane objects that poll IsDead. On death, Damage adds a
 * gravity Rigidbody and the states walk through fall, landing, shake and result.
 */
using UnityEngine;

public class Suzaku : MonsterBase,ISetSystemBridge{

	/// <summary>
	/// Order matters: SetRotation treats every value below DEAD as alive, so the death states must
	/// stay after the others.
	/// </summary>
	private enum ESuzaku{
		IDEL,
		FLY,
		FLY_ATK,
		FLY_DOWN,
		YASUMI,
		NORMAL_ATK,
		NATK_WAIT,
		DEAD,
		DEAD2,
		DEAD_SHAKE,
		DESTROY,
		NONE,
	};
	
	private GameObject target;					//攻撃対象
	private GameObject hane;						//羽モデル
	private	BossCtl	mBossCtl;					//ボス行動制御
	private GameObject	mSuzakuNode;				//朱雀ステータス参照先
	private GameObject	mBodyColli;					//当たり判定本体
	private GameObject[]	mHaneObj;				//羽
	/// <summary>
	/// Number of random feathers per flight attack, one per RainNode1..RainNode{mHaneMax}; rage
	/// raises it from 6 to 7.
	/// </summary>
	private int				mHaneMax = 6;			//羽の最大数
	/// <summary>
	/// Feathers per ground volley, one per HaneNode; rage raises it from 3 to 4.
	/// </summary>
	private int				mNhaneNum = 3;			//ノーマル時の羽の数
	private int				mHaneIndex;				//羽のカウンタ
	private GameObject[] mNhaneNode;				//通常時の羽を発生させる参照先
	/// <summary>
	/// Feather sub-state: 0 idle, 1-2 for the ground volley, 10-12 for the flight rain.
	/// </summary>
	private int		mHaneState;						//羽の状態管理
	private float	mHaneTim;						//羽のタイマー処理

	private int 	mState;						//状態管理　
	private float	mTim;						//タイマー処理
	private Vector3	mDeadPos;					//死ぬ座標
	private bool	mIkariMode;					//怒りフラグ
	
	/// <summary>
	/// These properties satisfy ISetSystemBridge by returning fixed defaults and discarding any
	/// assigned value.
	/// </summary>
	public int WorkInt1 { get { return 0; } set {} }
	public int WorkInt2 { get { return 0; } set {} }
	public int WorkInt3 { get { return 0; } set {} }
	public int WorkInt4 { get { return 0; } set {} }
	public int WorkInt5 { get { return 0; } set {} }
	public int WorkInt6 { get { return 0; } set {} }
	
	public float WorkFloat1 { get { return 0f; } set {} }
	public float WorkFloat2 { get { return 0f; } set {} }
	public float WorkFloat3 { get { return 0f; } set {} }
	public float WorkFloat4 { get { return 0f; } set {} }
	public float WorkFloat5 { get { return 0f; } set {} }
	public float WorkFloat6 { get { return 0f; } set {} }
	
	public string WorkString1 { get { return string.Empty; } set {} }
	public string WorkString2 { get { return string.Empty; } set {} }
	public string WorkString3 { get { return string.Empty; } set {} }

	void Start () {
		if(GameGlobal.GameMode == GameGlobal.NORMAL)
		{
			// m_Param is created here, by game mode, before base.Start is called.
			m_Param = new MonsterParam(EnemyGlobal.N_SUZA_HP);
		}
		else
		{
			m_Param = new MonsterParam(EnemyGlobal.SUZA_HP);
		}
		m_Param.IkariEnable();
		base.Start();

		//モデルの取得とコリジョンの生成
		GameObject obj;
		obj = AsbUtil.GetAsbGameObject(gameObject, 0);
		mdl = GameObject.Instantiate(obj) as GameObject;
		mdl.transform.parent = gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;
		mdl.transform.localScale = Vector3.one;
		
		//当たり判定の生成
		SphereCollider [] col = gameObject.GetComponentsInChildren<SphereCollider>();
		// Every SphereCollider found gets a MonsterColli that routes hits to WeekHit. It is moved
		// under the "koshi" bone so it follows the animation and set to layer 8. mBodyColli keeps
		// the last one in the loop, and the hit effects and the death sequence use it.
		for( int i = 0; i < col.Length; ++i ) {
			MonsterColli coll;
			coll = col[i].gameObject.AddComponent<MonsterColli>();
			col[i].gameObject.transform.parent = Util.FindChild(mdl.transform,"koshi");
			col[i].gameObject.layer = 8;
			coll.SetTrg( WeekHit );
			mBodyColli = col[i].gameObject;
		}
		
		//羽生成用モデルを取得
		hane = AsbUtil.GetAsbGameObject(gameObject, 1);
		
		//セットシステム依存
		movobj = SetSystemMgr.GetSetObject(gameObject).gameObject;
		
		//ボス行動制御用初期化
		mBossCtl = new BossCtl( 2 );
		
		//朱雀ステータス参照先
		mSuzakuNode = BossControl.GetNode( "SuzakuNode" );

		//羽配列の生成
		mHaneObj = new GameObject[mHaneMax];
		// The array holds mNhaneNum * 2 = 6 slots (HaneNode1..HaneNode6), so after rage raises
		// mNhaneNum to 4, HaneMake still reads only indices 0-3.
		mNhaneNode = new GameObject[mNhaneNum * 2];
		//参照先取得
		for( int i = 0; i < mNhaneNum * 2; ++i ) {
			string node;
			int ii;
			ii = i + 1;
			node = "HaneNode" + ii;
			mNhaneNode[i] = BossControl.GetNode( node );
		}
		
		mIkariMode 	= false;									//怒り状態初期化
		mHaneState	= 0;										//羽の状態初期化
		mState 		= 0;										//状態管理の初期化
	}

	void Update () {
		//とりあえず、ボスの開始フラグを取得
		if( !BossControl.IsStart() )	return;					//ボス戦開始してない
		
		//ダメージ関連
		DamageExe();												//ダメージ処理
		SkillDamage();												//必殺技の処理
		
		//回転処理
		SetRotation();												//回転させる
		// HaneExe runs every frame in any state, so a feather sequence keeps going after the main
		// state has moved on.
		HaneExe();													//飛行スクリプトの処理
		
		switch( mState ) {
		case (int)ESuzaku.IDEL:										//通常の行動AI
			AI();													//行動AIを処理
			break;
			
		case (int)ESuzaku.FLY:										//飛行攻撃の開始
			// Waits for "jyoushou", which FlyAttackStart set to play once, so the animation does
			// end.
			if( IsAnimationEnd() ) {
				mTim = 0f;												//タイマーを初期化
				//SE鳴らす
				BossSound.SEPlay( SoundID.SUZAKU_ATTACK2_2 );
				mState = (int)ESuzaku.FLY_ATK;							//無敵攻撃中に状態を変更
			}
			break;
			
		case (int)ESuzaku.FLY_ATK:									//無敵飛行攻撃を行う
			// mTim was zeroed on entering this state, so the flight lasts 2 seconds while HaneExe
			// drops feathers.
			if( MutekiAttack() ) {
				ChangeMotion( "chakuchi" );								//飛行降下モーションに変更
				mState = (int)ESuzaku.FLY_DOWN;							//降下モードに変更
			}
			break;
		
		case (int)ESuzaku.FLY_DOWN:									//飛行降下
			if( IsAnimationEnd() ) {
				mTim = 0f;												//タイマーを初期化
				ChangeMotion( "yasumi" );								//休憩モーションに変更
				mState = (int)ESuzaku.YASUMI;							//休憩モードに変更
			}
			break;
			
		case (int)ESuzaku.YASUMI:									//休憩状態
			mTim += Time.deltaTime;										//タイマーを更新
			if( mTim >= 2f ){
				ChangeMotion( "idle" );									//通常時に変更
				mState = (int)ESuzaku.IDEL;								//通常モードに変更
			}
			break;
			
		case (int)ESuzaku.NORMAL_ATK:								//通常攻撃開始
			if( IsAnimationEnd() ) {
				mTim = 0f;												//タイマーを初期化
				ChangeMotion( "idle" );									//通常時に変更
				mState = (int)ESuzaku.IDEL;								//通常モードに変更
			}
			break;

		case (int)ESuzaku.NATK_WAIT:								//通常攻撃横帯時間
			mTim += Time.deltaTime;										//タイマーを更新
			if( mTim >= 2f ){
				mTim = 0f;												//タイマーを初期化
				mState = (int)ESuzaku.IDEL;								//通常モードに変更
			}
			break;
			
		case (int)ESuzaku.DEAD:										//やられモーション
			// Runs once "deth1" ends. The body collider is switched off and a trigger sphere with
			// the same center is added to the model. The mesh's local bounds are then replaced
			// with extents (1, 0.1, 0.5).
			if( IsAnimationEnd() ) {
				mBodyColli.SetActive( false );							//コリジョンを切る
				GameObject mTenketsu = Util.FindChild(mdl.transform,"koshi").gameObject;	//テンケツ
				SphereCollider col;
				col = mdl.AddComponent<SphereCollider>();
				col.isTrigger = true;
				Vector3 p;
				p = mBodyColli.GetComponent<SphereCollider>().center;
				col.center = p;

				SkinnedMeshRenderer m;			//演出の都合上、判定拡大
				m = mdl.GetComponentInChildren<SkinnedMeshRenderer>();
				Bounds b;
				b = m.localBounds;
				b.extents = new Vector3( 1f, 0.1f, 0.5f );
				m.localBounds = b;
				ChangeMotion( "deth2" );								//落ちる演出モーションに変更
				mState = (int)ESuzaku.DEAD2;							
			}
			break;
			
		case (int)ESuzaku.DEAD2:									//落下開始
			// The Rigidbody added in Damage pulls the model down, and this polls each frame until
			// IsGround sees it touch ground.
			if( IsGround() ) {												//地面まで落ちたか調査
				ChangeMotion( "deth3" );									//揺れる演出モーションに変更
				mTim = 0f;													//タイマーを初期化
				mState = (int)ESuzaku.DEAD_SHAKE;									
			}
			break;
			
		case (int)ESuzaku.DEAD_SHAKE:								//揺れ演出
			mTim += Time.deltaTime;											//タイマーを更新
			// After 0.5 s of shaking, the end-of-battle calls run once, because the state moves
			// straight to DESTROY.
			if( mTim >= 0.5f ) {
				//ボス戦終了処理
				BossSound.BgmStop();										//ボス戦終了
				Sequence.BossResult();										//リザルトに移行
				SoundMgr.SEPlay( SoundID.SE_IYO );							//いよ
				ResultTextUI.In( ResultTextUI.VICTORY );
				CameraMgr.Shake( CameraMgr.eCamID.Main, 1.0f );				//がくがく
				mState = (int)ESuzaku.DESTROY;
			}
			break;
			
		case (int)ESuzaku.DESTROY:											//自信を破壊状態
			UnityEngine.Object.Destroy( gameObject );									//自身を削除
			// NONE matches no case, so nothing runs again before the destroyed object goes away.
			mState = (int)ESuzaku.NONE;									//何もしない状態
			break;
		}
	}
	
	//回転処理　ゲームオブジェクトにアタッチされた回転効果をSuzakuに　
	void SetRotation() {
		//やられ状態でないなら
		if( mState < (int)ESuzaku.DEAD ) {
			// Once a death state is reached, the moving object stops following the node's
			// rotation.
			movobj.transform.rotation = mSuzakuNode.transform.rotation;
		}
	}
	
	/// <summary>
	/// Acts only when BossCtl says an action is due. At or below half HP, each new action re-enters
	/// rage and enlarges both feather counts. The chosen attack sets the next state, and ReStart
	/// lets BossCtl schedule the following one.
	/// </summary>
	void AI() {
		mBossCtl.Update();
		if( mBossCtl.IsAction() ) {
			mBossCtl.SetSpd( 100f );
			//怒り処理
			if( IsHPHalf() ) {							//HPが半分以下かな？
				m_Param.IkariStart();
				mNhaneNum = 4;
				mHaneMax = 7;
				mIkariMode = true;
			}
			switch( mBossCtl.GetActNo() ) {
			case 0:	FlyAttackStart();		break;
			case 1:	NormalAtkStart();		break;
			}
			mBossCtl.ReStart();					//ボス行動を再開できるように
		}
	}
	
	//飛行攻撃開始処理
	void FlyAttackStart() {
		BossSound.SEPlay( SoundID.SUZAKU_ATTACK2_1 );
		// Resetting the index makes the rain start again at RainNode1; state 10 waits 1.5 s before
		// the first feather.
		mHaneIndex = 0;
		mHaneState = 10;									//羽生成スイッチON
		mdl.animation[ "jyoushou" ].wrapMode = WrapMode.Once;
		ChangeMotion( "jyoushou" );							//飛行モーションに変更
		mState = (int)ESuzaku.FLY;							//飛行モードに変更
	}
	
	/// <summary>
	/// Returns true once mTim reaches 2 s; the caller zeroes mTim before this state begins.
	/// </summary>
	bool MutekiAttack() {
		bool rt = false;
		mTim += Time.deltaTime;											//タイマーを更新
		if( mTim >= 2f ) {
			rt = true;
		}
		return rt;
	}
	
	//通常攻撃開始
	void NormalAtkStart() {
		BossSound.SEPlay( SoundID.SUZAKU_ATTACK1 );
		ChangeMotion( "attack" );							//通常攻撃モーションに変更
		// State 1 waits 0.5 s, then state 2 drops one volley and goes back to 0.
		mHaneState = 1;										//攻撃判定スイッチON
		mState = (int)ESuzaku.NORMAL_ATK;					//通常攻撃中へ移行
	}
	
	/// <summary>
	/// Flight trace with mHaneMax 6: state 10 waits 1.5 s, then state 11 drops feather 1 and state
	/// 12 waits 0.3 s. This repeats until the sixth drop makes mHaneIndex 6 and the state returns
	/// to 0. That gives six feathers about 0.3 s apart.
	/// </summary>
	void HaneExe() {
		switch( mHaneState ) {
		
		case 1:							//通常羽生成タイミング調査
			mHaneTim += Time.deltaTime;
			if( mHaneTim >= 0.5f ) {
				mHaneTim = 0f;
				mHaneState++;
			}
			break;
		
		case 2:							//通常羽生成
			HaneMake();					//飛ばすよ
			mHaneState = 0;
			break;
		
		case 10:						//無敵飛行時の生成 	
			mHaneTim += Time.deltaTime;
			if( mHaneTim >= 1.5f ) {
				mHaneTim = 0f;
				mHaneState++;
			}
			break;
		
		case 11:						//ランダム生成
			HaneRandomMake();
			mHaneState++;
			mHaneIndex++;
			if( mHaneIndex >= mHaneMax ) mHaneState = 0;
			break;
			
		case 12:						//ランダム生成 時間差調整
			mHaneTim += Time.deltaTime;
			if( mHaneTim < 0.3f ) break;
			mHaneTim = 0f;
			mHaneState = 11;
			break;
		}
	}
	
	/// <summary>
	/// Drops one feather under each of the first mNhaneNum HaneNodes at fall speed 7. Each gets its
	/// own copy of the lock-on marker (asset 2) and a link back to this boss, so it vanishes when
	/// the boss dies.
	/// </summary>
	void HaneMake() {
		
		//通常生成
		for( int i = 0; i < mNhaneNum; ++i ) {
			GameObject haneobj;
			haneobj = GameObject.Instantiate( hane ) as GameObject;
			haneobj.transform.parent = mNhaneNode[i].transform;
			haneobj.transform.localPosition = Vector3.zero;
			
			//羽処理
			SuzakuHane haneCtl;
			haneCtl = haneobj.AddComponent<SuzakuHane>();
			haneCtl.SetMarkerObject( GameObject.Instantiate( AsbUtil.GetAsbGameObject(gameObject, 2) ) as GameObject );
			haneCtl.SetBaseSpd( 7f );		//高速落下
			haneCtl.SuzakuClass( this );
		}
	}

	void HaneRandomMake() {
		//ランダム生成
		GameObject haneobj;
		haneobj = GameObject.Instantiate( hane ) as GameObject;
		// mHaneIndex runs from 0 to mHaneMax-1, so the names run RainNode1..RainNode6, or
		// RainNode7 in rage; the speed here is 3.
		int ii = mHaneIndex + 1;
		haneobj.transform.parent = BossControl.GetNode("RainNode"+ii).transform;
		haneobj.transform.localPosition = Vector3.zero;
		
		//羽処理
		SuzakuHane haneCtl;
		haneCtl = haneobj.AddComponent<SuzakuHane>();
		haneCtl.SetMarkerObject( GameObject.Instantiate( AsbUtil.GetAsbGameObject(gameObject, 2) ) as GameObject );
		haneCtl.SetBaseSpd( 3f );		//高速落下
		haneCtl.SuzakuClass( this );
	}
	
	/// <summary>
	/// Only "ya" objects with a Sonic component count. Once HP is gone, the shot is only untargeted
	/// and left alive; otherwise it is deleted and player attack damage applied.
	/// </summary>
	void WeekHit( Collider collider ) {
		if( collider.gameObject.tag.CompareTo( "ya" ) == 0 ) {			//退魔針にダメージをくらった
			Sonic ya;
			ya = collider.gameObject.GetComponent<Sonic>();
			if( ya != null ) {
				if( m_Param.IsDead() ) {
					ya.SetTarget( null );
					return;
				}
				ya.Delete();
				Damage( PlayerMgr.AtkDamage() , true);
			}
		}
	}

	protected override void Damage( int dmg , bool hit=true ) {
		if( hit ) {
			EffectObj em;
			// mBodyColli is the anchor, so the hit mark appears at the bone-attached collider
			// rather than the root.
			em = EffectMgr.PlayOneShot( EffectMgr.COMMON, EffectMgr.HITMARK_EFF, mBodyColli, 0.2f );		//ヒット
			em.SizeScale( 6f );
			em.VelocityScale( -10f );
		}
		SoundMgr.SEPlay( SoundID.SE_ENEMYHIT );				//ヒット音
		DamageStart();										//色変更
		
		m_Param.CalcHp( dmg );								//ダメージによるHP消費
		// Death clears any lock-on before the collider moves to layer 12. It adds a
		// gravity-driven, non-kinematic Rigidbody to the model for the DEAD2 fall, and the coin
		// drop follows the game mode.
		if( m_Param.IsDead() ) {								//HPゼロ以下なら
			BossControl.Dead();								//ボス死亡フラグスイッチオン
			BossSound.SEPlay( SoundID.SUZAKU_DEAD );		//やられ声
			if(GameGlobal.GameMode == GameGlobal.NORMAL)
			{
				DropKoban( EnemyGlobal.N_SUZA_KOBAN );
			}
			else
			{
				DropKoban( EnemyGlobal.SUZA_KOBAN );				//と金ドロップ
			}
			Ya.TargetDelete( mBodyColli );						//ロックオンがある場合は先にノーターゲット状態にする
			ChangeMotion( "deth1" );						//やられモーションに変更
			Rigidbody body;
			body = mdl.AddComponent<Rigidbody>();
			body.useGravity = true;
			body.isKinematic = false;
			mBodyColli.layer = 12;
			mState = (int)ESuzaku.DEAD;						//やられ状態に変更
		}
	}
	
	void SkillDamage() {
		SkillCheck();
	}
		
	/// <summary>
	/// Casts a zero-radius sphere, in effect a ray, from 2 units above the model down 10 units.
	/// Example: model at y 5, ground at 0, so the hit is at 0 and 5 &lt;= 0 fails; the check passes
	/// once the model falls to 0 or below. Then the body is frozen and the landing point saved.
	/// </summary>
	bool IsGround() {
		bool rt = false;
		Vector3 position = mdl.transform.position;
		Vector3 spherePosition = position;
		spherePosition.y += 2f;
    	RaycastHit hit = new RaycastHit();
		if ( Physics.SphereCast( spherePosition, 0f, Vector3.down, out hit, 10f ) ){
        	if ( position.y <= hit.point.y ){
				Rigidbody body = mdl.GetComponent<Rigidbody>();
				body.useGravity = false;
				body.isKinematic = false;
				body.constraints = RigidbodyConstraints.FreezeAll;
				mDeadPos = position;
				mDeadPos.y = hit.point.y;
                rt = true;
            }
        }
		return rt;
    }
	
	/// <summary>
	/// SuzakuHane polls this each frame to remove itself once the boss is dead.
	/// </summary>
	public bool IsDead() {
		return m_Param.IsDead();
	}
}
