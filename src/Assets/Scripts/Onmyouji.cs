/*
 * Runs a boss that stays fixed to a scene node and, when BossControl says the fight has started,
 * alternates laser attacks and summoned helpers, then plays a multi-step fall and triggers the
 * victory result. AI asks the BossCtl helper for an act number and starts one laser table or a
 * helper summon. LaserExe, BeamR/BeamL and BeamExe then share mLaserTim, mBeam and mTim to time
 * the beam spawn, aim it, draw it and remove it. Hits come through WeekHit on the child sphere
 * colliders wired up in Start. Damage starts the death chain DEAD to DEAD2 to DEAD_SHAKE to
 * DESTROY, and IsGround ends the fall.
 */
using UnityEngine;

//==============================================================================
/**
 * @brief   陰陽使
*/
//==============================================================================
public class Onmyouji : MonsterBase, ISetSystemBridge
{
	//! レーザーの順番
	private enum ELaserPtn
	{
		/// <summary>
		/// Used both as entries in the laser tables and, cast to int, as the value LaserAnim and
		/// the beam-firing switch dispatch on. END marks the end of a table.
		/// </summary>
		R_ATK,			//!< 右攻撃
		L_ATK,			//!< 左化攻撃
		R_FAKE,			//!< 右誘導
		L_FAKE,			//!< 左誘導
		W_FAKE,			//!< 両方誘導
		END,			//!< 終了
	};

	//! レーザー用ステータス
	private enum ELaserState
	{
		/// <summary>
		/// Per-step cycle in LaserExe: start the animation (ANIM), wait for it to finish while
		/// drawing any beam (ANIMEND), then go to the next table entry (NEXTPTN).
		/// </summary>
		ANIM,			//!< アニメ中
		ANIMEND,		//!< アニメ終わり
		NEXTPTN,		//!< 次のパターン
	};

	//! 陰陽師用ステータス
	private enum EOnmyoujiState
	{
		/// <summary>
		/// Stored in mState as an int; NONE has no Update case, so the boss does nothing once it
		/// gets there.
		/// </summary>
		IDLE,			//!< 待機
		LASER_READY,	//!< 左右レーザー攻撃起動
		LASER,			//!< 左右レーザー攻撃
		TENSYOU,		//!< 式神起動
		TENSYOUWAIT,	//!< 式神待機
		TIMWAIT,		//!< 攻撃後の待機
		DEAD,			//!< 死亡
		DEAD2,			//!< 死亡2
		DEAD_SHAKE,		//!< 死亡3(:揺らす)
		DESTROY,		//!< 破壊
		NONE,			//!< 未割当
	};

	
	/// <summary>
	/// Loaded by each helper spawned in TensyoMake.
	/// </summary>
	private string mTensyoPath = "Prefab/Monster/Mon_Tensyou";				//!< 式神用のパス

	//! レーザーのパターン
	private ELaserPtn[] Attack1 = {
		ELaserPtn.L_ATK,			//!< 左攻撃
		ELaserPtn.END,				//!< 終了
	};

	//! レーザーのパターン
	private ELaserPtn[] Attack2 = {
		ELaserPtn.L_ATK,			//!< 左攻撃
		ELaserPtn.END,				//!< 終了
	};

	//! レーザーのパターン
	private ELaserPtn[] Attack3 = {
		ELaserPtn.L_FAKE,			//!< 左ふり
		ELaserPtn.END,				//!< 終了
	};

	//! レーザーのパターン
	private ELaserPtn[] Attack4 = {
		ELaserPtn.L_FAKE,			//!< 左ふり
		ELaserPtn.END,				//!< 終了
	};

	//! レーザーのパターン
	private ELaserPtn[] Attack5 = {
		ELaserPtn.W_FAKE,			//!< 両ふり
		ELaserPtn.END,				//!< 終了
	};


	GameObject target = null;
	GameObject node = null;
	/// <summary>
	/// The one active beam instance; BeamExe destroys it after 0.3 seconds, and Damage destroys it
	/// on death.
	/// </summary>
	GameObject mBeam = null;
	/// <summary>
	/// Built in Start with the DEAD state value; AI polls it for when to act and which act to take.
	/// </summary>
	BossCtl mBossCtl = null;
	/// <summary>
	/// Ends up as the last sphere collider found in Start. Damage and IsGround-related death code
	/// use this single collider for target removal and the layer change.
	/// </summary>
	GameObject mColli = null;

	int mState = 0;									//!< メインステータス
	/// <summary>
	/// Shared timer: BeamR/BeamL reset it for BeamExe's 0.3-second beam life, TIMWAIT uses it for
	/// its 3-second pause, and DEAD2 and DEAD_SHAKE reuse it for the 0.5-second delay.
	/// </summary>
	float mTim = 0f;

	int mLaserPtn = 0;								//!< レーザーパターン
	int mLaserState = (int)ELaserState.ANIM;		//!< レーザーステータス
	string mLaserNode = null;						//!< レーザー発射ノード
	/// <summary>
	/// Countdown from animation start to beam spawn; a value of 0 means no beam is pending.
	/// </summary>
	float mLaserTim = 0f;							//!< レーザー発射時間
	/// <summary>
	/// Player's back position flattened to y 0 when the beam spawns; BeamExe keeps aiming at this
	/// fixed point.
	/// </summary>
	Vector3 mLaserTarget;							//!< レーザー狙い位置
	/// <summary>
	/// Table entry that was current when the animation started; it picks which hand fires when
	/// mLaserTim runs out.
	/// </summary>
	int mLaserAnimidx = 0;							//!< レーザーアニメインデックス

	int mTensyoState = 0;							//!< 式神ステータス
	float mTensyoTime = 0f;							//!< 式神用時間
	float mTensyoNextTime = 0f;						//!< 式神の次の発生時間
	int mTensyoNum = 0;								//!< 式神発生数
	int mTensyoIdx = 0;								//!< 式神発生インデックス
	Vector3 mDeadPos = Vector3.zero;				//!< 死亡位置

	/// <summary>
	/// Each table is read from index 0 until an END entry, and LaserExe reads the next index before
	/// testing it, so every table must end with END.
	/// </summary>
	ELaserPtn[] mLaserTbl = null;					//!< レーザーのパターンテーブル
	int mLaserIdx = 0;								//!< パターンインデックス



	//============================================================
	//! SetSystemワーク１
	public int WorkInt1
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク２
	public int WorkInt2
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク３
	public int WorkInt3
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク４
	public int WorkInt4
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク５
	public int WorkInt5
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク６
	public int WorkInt6
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク７
	public float WorkFloat1
	{
		get { return( 0f ); }
		set { }
	}

	//! SetSystemワーク８
	public float WorkFloat2
	{
		get { return( 0f ); }
		set { }
	}

	//! SetSystemワーク９
	public float WorkFloat3
	{
		get { return( 0f ); }
		set { }
	}

	//! SetSystemワーク１０
	public float WorkFloat4
	{
		get { return( 0f ); }
		set { }
	}

	//! SetSystemワーク１１
	public float WorkFloat5
	{
		get { return( 0f ); }
		set { }
	}

	//! SetSystemワーク１２
	public float WorkFloat6
	{
		get { return( 0f ); }
		set { }
	}
	
	//! SetSystemワーク１３
	public string WorkString1
	{
		get { return( string.Empty ); }
		set { }
	}
	
	//! SetSystemワーク１４
	public string WorkString2
	{
		get { return( string.Empty ); }
		set { }
	}
	
	//! SetSystemワーク１５
	public string WorkString3
	{
		get { return( string.Empty ); }
		set { }
	}


	//==============================
	//! Useage
	void Start()
	{
		// While node is set, PlayerAfter copies its position and rotation onto this object every
		// frame.
		node = BossControl.GetNode( "BossNode" );
	
		if( GameGlobal.GameMode == GameGlobal.NORMAL )
		{
			m_Param = new MonsterParam( EnemyGlobal.N_ONM_HP );
		}
		else{
			m_Param = new MonsterParam( EnemyGlobal.ONM_HP );
		}

		base.Start();

		//==============================
		//アセットＳＹＳ
		
		GameObject prefab = AsbUtil.GetAsbGameObject( this.gameObject, 0 );
		mdl = Instantiate( prefab ) as GameObject;
		mdl.transform.parent = this.gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;

		// Each child sphere collider gets a MonsterColli that forwards to WeekHit. It is also
		// moved under the model and put on layer 8.
		SphereCollider[] colliders = gameObject.GetComponentsInChildren< SphereCollider >();
		foreach( SphereCollider aCollider in colliders )
		{
			MonsterColli coll = aCollider.gameObject.AddComponent< MonsterColli >();
			aCollider.gameObject.transform.parent = mdl.transform;
			aCollider.gameObject.layer = 8;
			coll.SetTrg( this.WeekHit );
			mColli = aCollider.gameObject;
		}

		movobj = SetSystemMgr.GetSetObject( this.gameObject ).gameObject;

		mBossCtl = new BossCtl( (int)EOnmyoujiState.DEAD );
		// The act limit starts at 3 and AI raises it to 5 once IsHPHalf is true; the act switch in
		// AI handles numbers 0 to 4.
		mBossCtl.ChangeActMax( 3 );
	}

	//==============================
	//! Useage
	void Update()
	{
		// Until the fight starts, nothing below runs, not even damage processing.
		if( BossControl.IsStart() == false )
		{
			return;
		}

		DamageExe();
		PlayerAfter();
		SkillCheck();
		switch( mState )
		{
		case (int)EOnmyoujiState.IDLE:
			AI();
			break;

		case (int)EOnmyoujiState.LASER_READY:
			// A laser does not begin while the player is airborne.
			if( PlayerMgr.GetPlayer().IsGround() == true )
			{
				mState = (int)EOnmyoujiState.LASER;
			}
			break;

		case (int)EOnmyoujiState.LASER:
			if( LaserExe() == true )
			{
				mState = (int)EOnmyoujiState.IDLE;
			}
			break;

		case (int)EOnmyoujiState.TENSYOU:
			if( TensyoExe() == true )
			{
				mTim = 0f;
				mState = (int)EOnmyoujiState.TIMWAIT;
			}
			break;

		// Three-second pause after a summon before AI can choose again.
		case (int)EOnmyoujiState.TIMWAIT:
			mTim += Time.deltaTime;
			if( mTim >= 3f )
			{
				mState = (int)EOnmyoujiState.IDLE;
			}
			break;

		case (int)EOnmyoujiState.DEAD:
			if( IsAnimationEnd() == true )
			{
				// Clearing node stops PlayerAfter from pinning the boss to BossNode, so the
				// falling model is no longer held in place.
				node = null;
				ChangeMotion( "deth2" );
				mState = (int)EOnmyoujiState.DEAD2;
			}
			break;

		case (int)EOnmyoujiState.DEAD2:
			// IsGround relies on the Rigidbody that Damage added to the model on death.
			if( IsGround() == true )
			{
				ChangeMotion( "deth3" );
				mTim = 0f;
				mState = (int)EOnmyoujiState.DEAD_SHAKE;
			}
			break;

		case (int)EOnmyoujiState.DEAD_SHAKE:
			mTim += Time.deltaTime;
			if( mTim >= 0.5f )
			{
				BossSound.BgmStop();
				Sequence.BossResult();
				SoundMgr.SEPlay( SoundID.SE_IYO );
				ResultTextUI.In( ResultTextUI.VICTORY );
				CameraMgr.Shake( CameraMgr.eCamID.Main, 1f );
				mState = (int)EOnmyoujiState.DESTROY;
			}
			break;

		case (int)EOnmyoujiState.DESTROY:
			// NONE has no case, so after one frame here the boss does nothing more.
			mState = (int)EOnmyoujiState.NONE;
			break;
		default:
			break;
		}
	}

	//==============================
	//! Useage AI
	private void AI()
	{
		mBossCtl.Update();

		if (mBossCtl.IsAction())
		{
			mBossCtl.SetSpd(100);

			if (IsHPHalf())
			{
				// Checked on every act, so once HP is half or less the act count stays at 5 from
				// then on.
				mBossCtl.ChangeActMax(5);
			}

			switch (mBossCtl.GetActNo())
			{
			case 0:
				// Act numbers 0, 1, 3 and 4 start laser tables 0 to 3, and act 2 starts a summon.
				this.LaserStart(0);
				break;

			case 1:
				this.LaserStart(1);
				break;

			case 2:
				this.TensyoStart();
				break;

			case 3:
				this.LaserStart(2);
				break;

			case 4:
				this.LaserStart(3);
				break;
			default:
				break;
			}

			mBossCtl.ReStart();
		}
	}

	//==============================
	//! Use レーザー発射開始
	private void LaserStart( int ptn )
	{
		mLaserPtn = ptn;

		switch( ptn )
		{
		case 0:
			mLaserTbl = Attack1;
			break;

		case 1:
			mLaserTbl = Attack2;
			break;

		case 2:
			mLaserTbl = Attack3;
			break;

		case 3:
			mLaserTbl = Attack4;
			break;

		case 4:
			mLaserTbl = Attack5;
			break;

		default:
			break;
		}

		// Resetting mLaserTim cancels any beam still pending from an earlier attack.
		mLaserTim = 0f;
		mLaserIdx = 0;
		mLaserState = (int)ELaserState.ANIM;
		mState = (int)EOnmyoujiState.LASER_READY;
	}

	//==============================
	//! Use レーザー発射実行
	private bool LaserExe()
	{
		bool ret = false;

		switch( mLaserState )
		{
		case (int)ELaserState.ANIM:
			// mLaserAnimidx is saved because the beam may fire a few frames after this step, when
			// the table index has already moved on.
			mLaserAnimidx = (int)mLaserTbl[mLaserIdx];
			LaserAnim( (int)mLaserTbl[mLaserIdx] );
			mLaserState = (int)ELaserState.ANIMEND;
			break;

		case (int)ELaserState.ANIMEND:
			BeamExe();
			if( IsAnimationEnd() == true )
			{
				mLaserState = (int)ELaserState.NEXTPTN;
			}
			break;

		case (int)ELaserState.NEXTPTN:
			mLaserIdx++;
			// mLaserIdx is advanced before the END test, so a table with one attack entry ends
			// after that attack.
			if( mLaserTbl[mLaserIdx] == ELaserPtn.END )
			{
				ChangeMotion( "idle" );
				ret = true;
			}
			else
			{
				mLaserState = (int)ELaserState.ANIM;
			}
			break;

		default:
			break;
		}

		// レーザー発射
		if( mLaserTim != 0f )
		{
			mLaserTim -= Time.deltaTime;
			if( mLaserTim <= 0f )
			{
				switch( mLaserAnimidx )
				{
				case (int)ELaserPtn.R_ATK:
				case (int)ELaserPtn.R_FAKE:
					BeamR();
					break;
					
				case (int)ELaserPtn.L_ATK:
				case (int)ELaserPtn.L_FAKE:
				case (int)ELaserPtn.W_FAKE:
					BeamL();
					break;
				default:
					break;
				}

				mLaserTim = 0f;
			}
		}

		return( ret );
	}

	//==============================
	//! アニメセット
	//! @param[in]	ptn		パターン
	private void LaserAnim( int ptn )
	{
		switch( ptn )
		{
		case (int)ELaserPtn.R_ATK:
			// In each case the DamageOn arguments are the beam delay plus 0.1 and plus 0.3. For
			// example, L_ATK fires at 0.9 and passes 1.0 and 1.2.
			mLaserTim = 0.8f;
			BossControl.DamageOn( 0.9f, 1.1f );
			ChangeMotion( "R_attack" );
			break;

		case (int)ELaserPtn.L_ATK:
			mLaserTim = 0.9f;
			BossControl.DamageOn( 1.0f, 1.2f );
			ChangeMotion( "L_attack" );
			break;

		case (int)ELaserPtn.R_FAKE:
			mLaserTim = 2.0f;
			BossControl.DamageOn( 2.1f, 2.3f );
			ChangeMotion( "R_fake" );
			break;

		case (int)ELaserPtn.L_FAKE:
			mLaserTim = 1.8f;
			BossControl.DamageOn( 1.9f, 2.1f );
			ChangeMotion( "L_fake" );
			break;

		case (int)ELaserPtn.W_FAKE:
			mLaserTim = 3.8f;
			BossControl.DamageOn( 3.9f, 4.1f );
			ChangeMotion( "W_fake" );
			break;

		default:
			break;
		}
	}
	
	//==============================
	//! Useage RIGHT
	private void BeamR()
	{
		GameObject ao_beam = AsbUtil.GetAsbGameObject( this.gameObject, 1 );
		mBeam = Instantiate( ao_beam ) as GameObject;
		mBeam.tag = "beam";
		// The beam is parented to the right index-finger bone, named "hitosasiR", which is spelled
		// differently from the left bone in BeamL; Util.FindChild must find these exact names.
		mBeam.transform.parent = Util.FindChild( mdl.transform, "hitosasiR" );
		mBeam.transform.localPosition = Vector3.zero;
		mBeam.SetActive( true );
		mTim = 0f;
		mLaserNode = "hitosasiR";
		mLaserTarget = PlayerMgr.GetPlayer().BackPosition();
		// Flattening y to 0 makes the beam point at the ground under the player's back position.
		mLaserTarget.y = 0f;
		mBeam.transform.LookAt( mLaserTarget );
		mBeam.GetComponent< LineRenderer >().SetWidth( 0.1f, 0.1f );
		GameObject effect_circle = Util.FindChild( mBeam.transform, "umibouzu_beam1" ).gameObject;
		// The circle child of the beam asset is hidden, leaving only the line.
		effect_circle.GetComponent< Renderer >().enabled = false;
		BossSound.SEPlay( SoundID.ONMYOUJI_BEAM );
	}

	//==============================
	//! Useage LEFT
	private void BeamL()
	{
		GameObject ao_beam = AsbUtil.GetAsbGameObject( this.gameObject, 1 );
		mBeam = Instantiate( ao_beam ) as GameObject;
		mBeam.tag = "beam";
		mBeam.transform.parent = Util.FindChild( mdl.transform, "hitosashiL" );
		mBeam.transform.localPosition = Vector3.zero;
		mBeam.SetActive( true );
		mTim = 0f;
		mLaserNode = "hitosashiL";
		mLaserTarget = PlayerMgr.GetPlayer().BackPosition();
		mLaserTarget.y = 0f;
		mBeam.transform.LookAt( mLaserTarget );
		mBeam.GetComponent< LineRenderer >().SetWidth( 0.1f, 0.1f );
		GameObject effect_circle = Util.FindChild( mBeam.transform, "umibouzu_beam1" ).gameObject;
		effect_circle.GetComponent< Renderer >().enabled = false;
		BossSound.SEPlay( SoundID.ONMYOUJI_BEAM );
	}

	//==============================
	//! Useage
	private bool BeamExe()
	{
		bool ret = false;

		if( mBeam == null )
		{
			return( false );
		}

		mBeam.transform.LookAt( mLaserTarget );
		mBeam.transform.Translate( 0f, 0f, 2f );
		// Drawn from the firing bone to a point 2 units along the beam's forward axis toward the
		// target. This is redone each frame so the line follows the hand during the animation.
		mBeam.GetComponent< LineRenderer >().SetPosition( 0, Util.FindChild( mdl.transform, mLaserNode ).gameObject.transform.position );
		mBeam.GetComponent< LineRenderer >().SetPosition( 1, mBeam.transform.position );
		mTim += Time.deltaTime;
		// The beam lasts 0.3 seconds measured with mTim, then is destroyed; mBeam is set to null
		// so later calls return at once.
		if( mTim >= 0.3f ) 
		{
			mBeam.SetActive( false );
			Destroy( mBeam );
			mBeam = null;
			ret = true;
		}

		return( ret );
	}

	//==============================
	//! Use 式神開始
	private void TensyoStart()
	{
		ChangeMotion( "sikigami" );
		mTensyoState = 0;
		mTensyoTime = 0f;
		mTensyoNextTime = 0.6f;
		mTensyoIdx = 0;
		// Unity's int Random.Range leaves out the upper bound, so 1 to 5 helpers are spawned, one
		// per node TensyouNode1 to TensyouNode5.
		mTensyoNum = Random.Range( 1, 6 );
		mState = (int)EOnmyoujiState.TENSYOU;
	}

	//==============================
	//! Useage
	private bool TensyoExe()
	{
		bool ret = false;

		switch( mTensyoState )
		{
		case 0:
			mTensyoTime += Time.deltaTime;
			// Sub-state 0 spawns one helper each 0.6 seconds. It goes to sub-state 1 to replay the
			// summon animation once it ends, or to 2 when the count is reached. Sub-state 2
			// reports done on the next call.
			if( mTensyoTime >= mTensyoNextTime )
			{
				TensyoMake( mTensyoIdx );
				mTensyoIdx++;
				mTensyoTime = 0f;
				mTensyoNextTime = 0.6f;
				mTensyoState++;
				if( mTensyoIdx >= mTensyoNum )
				{
					ChangeMotion( "idle" );
					mTensyoState = 2;
				}
			}
			break;

		case 1:
			if( IsAnimationEnd() == true )
			{
				ChangeMotion( "sikigami" );
				mTensyoState = 0;
			}
			break;

		case 2:
			ret = true;
			break;
		default:
			break;
		}

		return( ret );
	}

	//==============================
	//! Useage
	private void TensyoMake( int idx )
	{
		GameObject tensyoObj = new GameObject();
		tensyoObj.name = "Tensyo" + idx;
		SetObjEnemy setObjEnemy = tensyoObj.AddComponent< SetObjEnemy >();
		
		// The spawned helper is set up as a set-system enemy with TypeID 31 under this boss's
		// leader, then placed at its numbered node.
		setObjEnemy.m_Type = (int)SetObject.SetType.ESET_ENEMY;
		setObjEnemy.m_TypeID = 31;
		setObjEnemy.LoadPrefab( mTensyoPath );
		
		SetSystemLeader leader = SetSystemMgr.GetMySystemLeader( this.gameObject );
		tensyoObj.transform.parent = BossControl.GetNode( "TensyouNode" + ( idx + 1 ) ).transform;
		setObjEnemy.Leader = leader;
		tensyoObj.transform.localPosition = Vector3.zero;
		tensyoObj.transform.position = BossControl.GetNode( "TensyouNode" + ( idx + 1 ) ).transform.position;
		Tensyou tensyou =  tensyoObj.GetComponentInChildren< Tensyou >();
		if( tensyou != null )
		{
			tensyou.SetParentObj( tensyoObj );
		}
	}

	//==============================
	//! 位置と角度を入れる
	private void PlayerAfter()
	{
		if( node == null )
		{
			return;
		}

		Vector3 pos = node.transform.position;
		Quaternion rot = node.transform.rotation;
		// World position and rotation are overwritten every frame, so anything else that moves
		// this transform is undone while node is set.
		transform.position = pos;
		transform.rotation = rot;
	}

	//==============================
	//! 当り判定
	//! @param[in]	collider	コライダー情報
	//! @seealso	-
	//! @return		-
	void WeekHit( Collider collider )
	{
		if (collider.gameObject.tag.CompareTo("ya") == 0)
		{
			if( m_Param.IsDead() == true )
			{
				// After death, "ya" projectiles are still removed, and their target is cleared,
				// but they do no damage. When alive, the projectile is deleted before Damage runs.
				collider.gameObject.GetComponent< Sonic >().SetTarget( null );
				collider.gameObject.GetComponent< Sonic >().Delete();
				return;
			}

			collider.gameObject.GetComponent< Sonic >().Delete();
			Damage( PlayerMgr.AtkDamage() );
		}
	}

	//==============================
	//! ダメージ処理
	//! @param[in]	dmg		受けるダメージ
	//! @seealso	-
	//! @return		-
	protected override void Damage( int dmg, bool hit = true )
	{
		if (hit)
		{
			// The hit mark is placed on the model's "koshi" bone, not on the root object.
			GameObject koshi = Util.FindChild(mdl.transform, "koshi").gameObject;
			EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HITMARK_EFF, koshi, 0.2f);
		}
		SoundMgr.SEPlay( SoundID.SE_ENEMYHIT );
		DamageStart();
		m_Param.CalcHp( dmg );
		if( m_Param.IsDead() )
		{
			BossControl.Dead();

			if( GameGlobal.GameMode == GameGlobal.NORMAL )
			{
				DropKoban( EnemyGlobal.N_ONM_KOBAN );
			}
			else{
				DropKoban( EnemyGlobal.ONM_KOBAN );
			}

			BossSound.SEPlay( SoundID.ONMYOUJI_DEAD );
			Destroy( mBeam );
			mBeam = null;
			ChangeMotion( "deth1" );
			Ya.TargetDelete( mColli );
			// A gravity Rigidbody on the model makes it fall. Moving mColli to layer 12 and
			// removing it from Ya targets stops further hits.
			Rigidbody rigid = mdl.AddComponent< Rigidbody >();
			rigid.useGravity = true;
			rigid.isKinematic = false;
			mColli.layer = 12;
			mState = (int)EOnmyoujiState.DEAD;
		}
	}

	//==============================
	//! Useage 着地しているかどうか
	private bool IsGround()
	{
		bool ret = false;
		Vector3 v = mdl.transform.position;
		Vector3 pos = v;
		// The cast starts 2 above the model and reaches 10 down with radius 0, so it acts like a
		// ray. It only finds ground within 12 below the model's position.
		pos.y += 2f;

		RaycastHit hit = new RaycastHit();

		if( Physics.SphereCast( pos, 0f, Vector3.down, out hit, 10f ) )
		{
			// Landing counts once the model is at or below the hit point. The Rigidbody is then
			// frozen on all axes, and mDeadPos records the model's x and z with the ground y.
			if( v.y <= hit.point.y )
			{
				Debug.Log( "pos: " + v );
				Debug.Log( "hit: " + hit.point );
				Rigidbody rigid = mdl.GetComponent< Rigidbody >();
				rigid.useGravity = false;
				rigid.isKinematic = false;
				rigid.constraints = RigidbodyConstraints.FreezeAll;
				mDeadPos = v;
				mDeadPos.y = hit.point.y;
				ret = true;
			}
		}
		return( ret );
	}
}
