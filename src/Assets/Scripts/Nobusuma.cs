/*
 * Drives a floating enemy that waits until the player comes near, chases them, lines up, lunges in
 * along z for one point of player damage, then backs away and removes itself. Start picks HP by
 * the set object's TypeID and game mode, spawns the model, and caches movobj, the set-system
 * object that all movement is applied to. Update runs damage and skill checks, then one step of a
 * state machine held in mState. OnTriggerEnter and Damage work outside that loop and can push it
 * into DEAD at any time.
 */
using UnityEngine;

//==============================================================================
/**
 * @brief   ノブスマ
*/
//==============================================================================
public class Nobusuma : MonsterBase, ISetSystemBridge
{
	//! 状態(汎用)
	private enum ENobusumaState
	{
		/// <summary>
		/// Stored in mState as an int, so any new state needs both a value here and a case in
		/// Update's switch.
		/// </summary>
		EAREACHK,			//!< 距離チェック
		EMOV,				//!< 接近
		EATKWAIT,			//!< 攻撃待機
		EATK_PRE,			//!< 攻撃前
		EATK,				//!< 攻撃中
		EATKEND,			//!< 攻撃終了
		RUNAWAY,			//!< 逃げる
		DEAD,				//!< 死亡
		DESTROY,			//!< 破壊
	};

	GameObject target = null;

	int mState = 0;                        				//!< 内部ステータス
    /// <summary>
    /// Start overwrites this with the square of the player's walk speed, so 5 is only the value
    /// before Start runs.
    /// </summary>
    private float speed = 5.0f;							//!< 進む速度
	/// <summary>
	/// Lunge start point, as a z offset from the player's front position; AtkHiki eases movobj to
	/// front.z plus this value.
	/// </summary>
	private float back_z = 1.0f;						//!< Ｚ方向のオフセット
	private float rot;									//!< 回転値
	/// <summary>
	/// Counts down twice: first in EATKWAIT as the wait before the lunge, then, after Atk sets it
	/// to 1, as the one-second pause before RUNAWAY. WorkFloat1 reads and writes it, so a set
	/// object can supply the first wait; if it stays 0, EATKWAIT ends on its first frame.
	/// </summary>
	private float atk_tim = 0f;							//!< アタック時間
	private float bound_y = 5f;							//!< 弾むＹ 軸
	/// <summary>
	/// Player front y minus movobj y, taken when the chase ends; RotFix keeps movobj this far below
	/// the player's front position while the attack runs.
	/// </summary>
	private float diff_ypos = 0f;						//!< 減少量
	/// <summary>
	/// Yaw taken when the chase ends; RotFix reapplies it every frame so the attack states cannot
	/// turn.
	/// </summary>
	private float y_angle = 0f;							//!< 角度Ｙ 内部変数
	private int hp = 0;									//!< HP体力
	/// <summary>
	/// Radius passed to IsPlayerNear in EAREACHK; nothing moves until the player is within it.
	/// </summary>
	private float pl_area = 25f;						//!< スタートプレイやーの範囲
	private float mTim = 0f;


	//============================================================
	//! SetSystemワーク１
	public int WorkInt1
	{
		// Every work property in this class returns a fixed zero or empty value and ignores
		// writes, except WorkFloat1.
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
		get { return( atk_tim ); }
		set { atk_tim = value; }
	}

	//! SetSystemワーク８
	public float WorkFloat2
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク９
	public float WorkFloat3
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク１０
	public float WorkFloat4
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク１１
	public float WorkFloat5
	{
		get { return( 0 ); }
		set { }
	}

	//! SetSystemワーク１２
	public float WorkFloat6
	{
		get { return( 0 ); }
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
	//! SetSys＆AsbSys プレファブ作成が完了したら呼ばれる
	void Awake()
	{
	}

	//==============================
	//! Useage 初期化
	void Start()
	{
		base.Start();

		// The TypeID picks one of three HP constant pairs, and GameMode picks normal or the other
		// set within the pair. Any other TypeID sets no m_Param here.
		switch( SetSystemMgr.GetSetObject( this.gameObject ).TypeID )
		{
		case 4:
			if( GameGlobal.GameMode == GameGlobal.NORMAL )
			{
				m_Param = new MonsterParam( EnemyGlobal.N_NOBU_HP );
			}
			else{
				m_Param = new MonsterParam( EnemyGlobal.NOBU_HP );
			}
			break;
		case 19:
			if( GameGlobal.GameMode == GameGlobal.NORMAL )
			{
				m_Param = new MonsterParam( EnemyGlobal.N_NOBUW_HP );
			}
			else{
				m_Param = new MonsterParam( EnemyGlobal.NOBUW_HP );
			}
			break;
		case 20:
			if( GameGlobal.GameMode == GameGlobal.NORMAL )
			{
				m_Param = new MonsterParam( EnemyGlobal.N_NOBUR_HP );
			}
			else{
				m_Param = new MonsterParam( EnemyGlobal.NOBUR_HP );
			}
			break;
		default:
			break;
		}
	
		//==============================
		//アセットＳＹＳ

		GameObject prefab = AsbUtil.GetAsbGameObject( this.gameObject, 0 );
		// The model is parented at zero offset and unit scale, so it follows this object exactly.
		mdl = Instantiate( prefab ) as GameObject;
		mdl.transform.parent = this.gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;
		mdl.transform.localScale = Vector3.one;

		// All later movement is done on this set-system object, not on this component's own
		// transform.
		movobj = SetSystemMgr.GetSetObject( this.gameObject ).gameObject;

		mState = (int)ENobusumaState.EAREACHK;
		target = PlayerMgr.GetPlayer().gameObject;
		speed = PlayerMgr.GetParam().walkSpeed;
		// Squared, so a walk speed of 3 gives a chase speed of 9 units per second.
		speed *= speed;
		ChangeMat( m_NormalMat );
	}

	//==============================
	//! Useage
	void Update()
	{
		DamageExe();
		SkillCheck();

		switch( mState )
		{
		case (int)ENobusumaState.EAREACHK:
			// Only proximity is checked here; the chase begins on the first frame the player is
			// within pl_area.
			if (this.IsPlayerNear(pl_area))
			{
				mState = (int)ENobusumaState.EMOV; 
			}
			break;
		case (int)ENobusumaState.EMOV:
			this.PlayerMov();
			this.Heisou(this.speed);
			Vector3 targetpos = movobj.transform.position;
			Vector3 playerpos = PlayerMgr.GetPlayer().FrontPosition();
			// Ends the chase once movobj's z is within 1 of a point 1 behind the player's front.
			// For a front z of 10, that means any z from 8 to 10. The yaw and height gap are saved
			// at that moment for RotFix.
			if (Mathf.Abs(playerpos.z - 1.0f - targetpos.z) <= 1.0f)
			{
				y_angle = movobj.transform.localEulerAngles.y;
				diff_ypos = playerpos.y - targetpos.y;
				mState = (int)ENobusumaState.EATKWAIT;
			}
			break;
		case (int)ENobusumaState.EATKWAIT:
			this.Heisou(this.speed);
			this.RotFix();
			this.AtkTime();
			break;
		case (int)ENobusumaState.EATK_PRE:
			this.Heisou(this.speed);
			this.RotFix();
			this.AtkHiki();
			break;
		case (int)ENobusumaState.EATK:
			this.Heisou(this.speed);
			this.RotFix();
			this.Atk();
			break;
		case (int)ENobusumaState.EATKEND:
			this.Heisou(this.speed);
			this.RotFix();
			// Counts down the one second that Atk set, then retreats.
			atk_tim -= Time.deltaTime;
			if (atk_tim <= 0.0f)
			{
				mState = (int)ENobusumaState.RUNAWAY;
			}
			break;
		case (int)ENobusumaState.RUNAWAY:
			this.RunAway();
			break;
		case (int)ENobusumaState.DEAD:
			if (DeadTimerCount())
			{
				mState = (int)ENobusumaState.DESTROY;
			}
			break;
		case (int)ENobusumaState.DESTROY:
			// movobj is made active again before this component's object is destroyed.
			movobj.SetActive(true);
			Destroy(gameObject);
			break;
		default:
			break;
		}
	}

	//==============================
	//! 当り判定
	//! @param[in]	collider	コライダー情報
	//! @seealso	-
	//! @return		-
	void OnTriggerEnter(Collider collider)
	{
		// Only "ya"-tagged Sonic objects aimed at this exact object count. The target is cleared
		// first, so the same projectile is handled only once.
		if (collider.gameObject.tag.CompareTo("ya") == 0)
		{
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			if (sonic == null || sonic.GetTraget() != gameObject)
			{
				return;
			}
			sonic.SetTarget(null);
			// When already dead, the projectile is left alone, neither damaging nor deleted.
			if (m_Param.IsDead())
			{
				return;
			}
			Damage(PlayerMgr.AtkDamage());
			// The projectile is deleted only on a non-lethal hit; a killing hit leaves it in
			// place.
			if (!m_Param.IsDead())
			{
				sonic.Delete();
			}
		}
	}

	//==============================
	//! ダメージ処理
	//! @param[in]	dmg		受けるダメージ
	//! @seealso	-
	//! @return		-
	protected override void Damage(int dmg, bool hit = true)
	{
		// hit only decides whether the hit-mark effect plays; the sound, the HP change and death
		// handling always run.
		if (hit)
		{
			EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HITMARK_EFF, this.gameObject, 0.2f);
		}

		DamageStart();
		SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);

		// Any Animation component on this object is stopped on every hit, lethal or not.
		Animation anim = this.gameObject.GetComponent<Animation>();
		
		if (anim != null)
		{
			anim.Stop();
		}
		
		m_Param.CalcHp(dmg);
		
		if (m_Param.IsDead())
		{
			this.DeadEffect();
			SoundMgr.VoicePlay(SoundID.VO_NOBUSUMA_DEAD);
			// On death the object moves to layer 12, then Ya.TargetDelete drops it as a target and
			// the model is hidden.
			this.gameObject.layer = 12;
			// Types 4 and 19 drop zeni; type 20 drops koban. For each, the amount is chosen by
			// game mode.
			switch (SetSystemMgr.GetSetObject(this.gameObject).TypeID)
			{
			case 4:
				if (GameGlobal.GameMode == GameGlobal.NORMAL)
				{
					this.DropZeni(EnemyGlobal.N_NOBU_KOBAN);
				}
				else
				{
					this.DropZeni(EnemyGlobal.NOBU_KOBAN);
				}
				break;
			case 19:
				if (GameGlobal.GameMode == GameGlobal.NORMAL)
				{
					this.DropZeni(EnemyGlobal.N_NOBUW_KOBAN);
				}
				else
				{
					this.DropZeni(EnemyGlobal.NOBUW_KOBAN);
				}
				break;
			case 20:
				if (GameGlobal.GameMode == GameGlobal.NORMAL)
				{
					this.DropKoban(EnemyGlobal.N_NOBUR_KOBAN);
				}
				else
				{
					this.DropKoban(EnemyGlobal.NOBUR_KOBAN);
				}
				break;
			}
			Ya.TargetDelete(this.gameObject);
			mdl.SetActive(false);
			mTim = 0f;
			// DEAD waits for DeadTimerCount, then goes to DESTROY.
			mState = (int)ENobusumaState.DEAD;
		}
	}

	//==============================
	//! Useage プレイヤーを追跡
	private void PlayerMov()
	{
		Vector3 startangle = movobj.transform.localEulerAngles;
		Vector3 playerpos = PlayerMgr.GetPlayer().FrontPosition();
		// The aim point is 0.2 above and 1 behind the player's front position in z. Then LookAt
		// plus a forward Translate moves movobj straight at it by speed times deltaTime.
		playerpos.y += 0.2f;
		playerpos.z -= 1.0f;
		movobj.transform.LookAt(playerpos);
		movobj.transform.Translate(0, 0, this.speed * Time.deltaTime);
		Vector3 eu = movobj.transform.localEulerAngles;
		// Pitch from LookAt is thrown away by restoring the old x angle. Any yaw of 130 degrees or
		// more is held at 130.
		eu.x = startangle.x;
		if (eu.y >= 130.0f)
		{
			eu.y = 130.0f;
		}
		movobj.transform.localEulerAngles = eu;
	}

	//==============================
	//! Useage 回転をフィックスする
	private void RotFix()
	{
		Vector3 eulerangle = movobj.transform.localEulerAngles;
		eulerangle.y = this.y_angle;
		movobj.transform.localEulerAngles = eulerangle;

		Vector3 targetpos = movobj.transform.position;
		// Closes one third of the height gap each frame. If movobj sits 3 below where diff_ypos
		// puts it, it rises 1, then about 0.67, and so on.
		targetpos.y += (PlayerMgr.GetPlayer().FrontPosition().y - this.diff_ypos - targetpos.y) / 3.0f;
		movobj.transform.position = targetpos;
	}

	//==============================
	//! Useage 攻撃タイム
	private void AtkTime()
	{
		atk_tim -= Time.deltaTime;
		if (atk_tim <= 0.0f)
		{
			mState = (int)ENobusumaState.EATK_PRE;
		}
	}

	//==============================
	//! Useage 攻撃引き
	private void AtkHiki()
	{
		Vector3 targetpos = movobj.transform.position;
		// Closes one tenth of the z distance to front.z plus back_z each frame. The state changes
		// to EATK once the gap is 0.02 or less.
		targetpos.z += (PlayerMgr.GetPlayer().FrontPosition().z + this.back_z - targetpos.z) / 10.0f;
		movobj.transform.position = targetpos;
		if (Mathf.Abs(PlayerMgr.GetPlayer().FrontPosition().z + this.back_z - targetpos.z) <= 0.02f)
		{
			this.mState = (int)ENobusumaState.EATK;
		}
	}

	//==============================
	//! Useage 攻撃 
	private void Atk()
	{
		Vector3 targetpos = movobj.transform.position;
		// Moves down z at 10 units per second. It stops at 1 short of the player's front z, deals
		// 1 damage, arms the one-second pause and moves to EATKEND.
		targetpos.z -= 10f * Time.deltaTime;
		if (targetpos.z <= PlayerMgr.GetPlayer().FrontPosition().z - 1.0f)
		{
			targetpos.z = PlayerMgr.GetPlayer().FrontPosition().z - 1.0f;
			atk_tim = 1.0f;
			PlayerMgr.Damage(1);
			mState = (int)ENobusumaState.EATKEND;
		}
		movobj.transform.position = targetpos;
	}

	//==============================
	//! Useage 逃げる
	private void RunAway()
	{
		Vector3 startangle = movobj.transform.localEulerAngles;
		Vector3 playerpos = PlayerMgr.GetPlayer().FrontPosition();
		// Aims at a point 20 below and 30 behind the player in z. Two reverse Translate calls of 2
		// times deltaTime each move it back about 4 units per second.
		playerpos.y -= 20f;
		playerpos.z -= 30f;
		movobj.transform.LookAt(playerpos);
		movobj.transform.Translate(0, 0, -2f * Time.deltaTime);
		Vector3 eu = movobj.transform.localEulerAngles;
		eu.x = startangle.x;
		if (eu.y >= 130.0f)
		{
			eu.y = 130.0f;
		}
		movobj.transform.localEulerAngles = eu;
		movobj.transform.Translate(0, 0, -2f * Time.deltaTime);
		Vector3 targetpos = movobj.transform.position;
		// Removal happens once movobj is 9 or more units behind the player's front in z.
		float len = PlayerMgr.GetPlayer().FrontPosition().z - targetpos.z;
		if (len >= 9.0f)
		{
			this.mState = (int)ENobusumaState.DESTROY;
		}
	}

	//==============================
	//! Useage 死亡
	private void Dead()
	{
		mTim += Time.deltaTime;
		if (mTim >= 1f)
		{
			SetSystemMgr.SetDead(this.gameObject, true);
			mState = (int)ENobusumaState.DESTROY;
		}
	}
}
