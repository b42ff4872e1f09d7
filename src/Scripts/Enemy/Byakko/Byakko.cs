/*
 * Runs a boss that copies a scene node's pose each frame and steps a state machine over claw, bite
 * and dive attacks. While it is idle, a BossCtl gauge picks action 0, 1 or 2. The matching Start
 * method sets the motion, sound and damage window, and the per-state method reports when the
 * motion ends so Update can return to idle. During a dive, markers are shown. If IsMarkerBreak
 * reports true, the boss takes damage and plays a miss; if the dive motion finishes first, the
 * player takes damage. A fatal hit in Damage leads through a camera shake to the result screen.
 */
using UnityEngine;

public class Byakko : MonsterBase, ISetSystemBridge {
	
	//部位ゲームオブジェクト
	private GameObject	target;
	private GameObject	node;
	private GameObject	dmgnode;

	BossCtl mBossCtl;

	//コリジョンディゼーブル用
	GameObject[] mColliTbl;

	//ステート
	int   mState;

	float mAtkWait;

	bool mDiveAtk;

	float mMotionSpd;

	private enum EAct {
		NONE = 0,
		TUME,
		KIBA,
		DIVEIN,
		DIVEDOWN,
		DIVEHIT,
		DIVEMISS,
		DEAD,
		DEADSHAKE,
		END
	};

	string[] marker_null = { "HIT_null001","HIT_null002","HIT_null004" };

	float mTim;

	/// <summary>
	/// The ISetSystemBridge work values are not used here. Getters return fixed defaults and
	/// setters discard their input.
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
		get { return 0f; }
		set { }
	}

	public float WorkFloat2 {
		get { return 0f; }
		set { }
	}

	public float WorkFloat3 {
		get { return 0f; }
		set { }
	}

	public float WorkFloat4 {
		get { return 0f; }
		set { }
	}

	public float WorkFloat5 {
		get { return 0f; }
		set { }
	}

	public float WorkFloat6 {
		get { return 0f; }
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

	private void Start () {

		node  = BossControl.GetNode("ByakkoNode");
		dmgnode  = BossControl.GetNode("DamageNode");

		if( GameGlobal.GameMode == GameGlobal.NORMAL ) {
			m_Param = new MonsterParam(EnemyGlobal.N_TORA_HP);
		} else {
			m_Param = new MonsterParam(EnemyGlobal.TORA_HP);
		}

		m_Param.IkariEnable();

		base.Start();

		GameObject model = AsbUtil.GetAsbGameObject ( this.gameObject,0);
		this.mdl = GameObject.Instantiate(model) as GameObject;
		this.mdl.transform.parent = gameObject.transform;
		this.mdl.transform.localPosition = Vector3.zero;
		this.mdl.transform.localScale = Vector3.one;

		//ダメージコリジョンを追加
		BoxCollider[]colliders = gameObject.GetComponentsInChildren<BoxCollider>();
		// Every BoxCollider under the object becomes a weak-point hit area. Each one is recorded
		// for CollisionDisable, given a MonsterColli that calls WeekHit, and reparented under the
		// J_mune joint of the spawned model.
		mColliTbl = new GameObject[colliders.Length];

		int cnt = 0;
		foreach( BoxCollider col in colliders ) {
			mColliTbl[cnt] = col.gameObject;
			MonsterColli coll = col.gameObject.AddComponent<MonsterColli>();

			col.gameObject.transform.parent = Util.FindChild(mdl.transform, "J_mune");

			// Layer 8 is the value that MainCollisionEnable restores and that MainCollisionDisable
			// replaces with 0 during dives.
			col.gameObject.layer = 8;

			coll.SetTrg( new MonsterColli.MC_Trigger(WeekHit) );

			cnt++;
		}

		mDiveAtk = false;

		MarkerInit(3,marker_null, 0.9f, new MonsterColli.MC_TriggerParam(MarkerHit));

		// The three actions match cases 0 to 2 in ByakkoAI.
		mBossCtl = new BossCtl(3);

		movobj = SetSystemMgr.GetSetObject(this.gameObject).gameObject;
		mMotionSpd = 1.0f;
		mState = (int)EAct.NONE;
	}
	
	private void Update () {

		if( !BossControl.IsStart() ) {
			return;
		}

		// Damage, follow and skill handling run every frame before the state step, whatever the
		// current state.
		DamageExe();
	
		PlayerAfter();

		SkillDamage();

		switch( mState ) {
		case (int)EAct.NONE: //待機
			ByakkoAI();
			break;
			
		case (int)EAct.TUME://爪攻撃
			if( Tume () ) {
				mdl.animation["run"].time = 0;
				ChangeMotion("run");
				mState = (int)EAct.NONE;
			}
			break;
			
		case (int)EAct.KIBA://噛み付き
			
			if( Kiba () ) {
				mdl.animation["run"].time = 0;
				ChangeMotion("run");
				mState = (int)EAct.NONE;
			}
			break;

		case (int)EAct.DIVEIN://急降下攻撃
			Dive();
			break;
			
		// The player takes 1 damage only if the dive motion reaches its hit time before a marker
		// break moves the state to DIVEMISS.
		case (int)EAct.DIVEDOWN:
			if( DiveHit () ) {
				mDiveAtk = false;
				
				PlayerMgr.Damage(1);
				MarkerDelete();
				
				mState = (int)EAct.DIVEHIT;
			}
			break;
			
		
		case (int)EAct.DIVEHIT:
			if( DiveEnd() ) {
				MainCollisionEnable();
				
				mdl.animation["run"].time = 0;
				ChangeMotion("run");
				
				mState = (int)EAct.NONE;
			}
			break;
			
		// After the miss motion, a dead boss plays its death motion. Otherwise the hit areas
		// return and run takes the current motion speed.
		case (int)EAct.DIVEMISS:
			if( DiveEnd () ) {
				
				if( m_Param.IsDead() ) {
					ChangeMotion("deth");
					mState = (int)EAct.DEAD;
				} else {
					MainCollisionEnable();
					mdl.animation["run"].speed = mMotionSpd;
					ChangeMotion("run");
					mState = (int)EAct.NONE;
				}
			}
			break;
			
		case (int)EAct.DEAD:
			Dead();
			break;

		// Dead zeroes mTim, so the result screen appears 0.5 seconds after the shake starts.
		case (int)EAct.DEADSHAKE:
			mTim += Time.deltaTime;

			if( mTim >= 0.5f ) {
				BossSound.BgmStop();
				Sequence.BossResult();
				SoundMgr.SEPlay(SoundID.SE_IYO);
				ResultTextUI.In(ResultTextUI.VICTORY);
				mState = (int)EAct.END;
			}
			break;
			
		case (int)EAct.END:
			break;
		}
	}

	/// <summary>
	/// Without a node, movobj is left where it is.
	/// </summary>
	private void PlayerAfter() {
		if( node == null ) {
			return;
		}

		Vector3 pos = node.transform.position;
		Quaternion rot = node.transform.rotation;

		movobj.transform.position = pos;
		movobj.transform.rotation = rot;
	}

	private void ByakkoAI() {
		mBossCtl.Update();

		if( mBossCtl.IsAction() ) {

			//体力半分以下かどうか判定
			if( IsHPHalf() ) {
				// Once HP is at half or below, each new attack runs at 1.5 times speed. For
				// example, the claw damage window of 2.1 to 2.4 seconds becomes 1.4 to 1.6
				// seconds.
				m_Param.IkariStart();
				mMotionSpd = 1.5f;
			}

			switch( mBossCtl.GetActNo() ) {
			case 0:
				TumeStart();
				break;

			case 1:
				KibaStart();
				break;

			case 2:
				DiveStart();
				break;
			}

			// ByakkoAI runs only in the NONE state, so the gauge fills again only after the chosen
			// attack has returned to idle.
			mBossCtl.ReStart();
		}
	}

	private void TumeStart() {

		// The window times are divided by the motion speed so they stay aligned with the faster
		// animation.
		BossControl.DamageOn(2.1f/mMotionSpd, 2.4f/mMotionSpd);
		
		mdl.animation[EAct.TUME.ToString().ToLower()].speed = mMotionSpd;
		
		ChangeMotion("tume");
		
		//攻撃SE
		BossSound.SEPlay(SoundID.BYAKKO_TUME, 1.6f/mMotionSpd);
		
		mState = (int)EAct.TUME;
	}

	private bool Tume() { 
		
		bool ret = false;
		
		// Once the motion ends, the damage node is switched off and Update returns to idle.
		if( IsAnimationEnd(0.2f) ) {
			dmgnode.SetActive( false );
			
			ret = true;
		}
		return ret;

	}

	private void KibaStart() {

		BossControl.DamageOn(2.9f/mMotionSpd, 3.2f/mMotionSpd);
		
		mdl.animation["kiba"].speed = mMotionSpd;
		
		ChangeMotion("kiba");
		
		//攻撃SE
		BossSound.SEPlay(SoundID.BYAKKO_KAMI);
		
		mState = (int)EAct.KIBA;
	}

	private bool Kiba() {
		
		bool ret = false;
		
		if( IsAnimationEnd(0.2f) ) {
				dmgnode.SetActive( false );
			
			ret = true;
		}
		return ret;
	}

	private void DiveStart() {
		
		BossSound.SEPlay(SoundID.BYAKKO_ATTACK);
		
		mdl.animation["dive_in"].speed = mMotionSpd;
		ChangeMotion("dive_in");
		
		MarkerStart();
		
		mTim = 0;
		
		mDiveAtk = true;
		
		MainCollisionDisable();
		
		mState = (int)EAct.DIVEIN;
	}
	
	private void Dive() {

		MarkerExe();

		// Markers are checked before the motion end, so a break on the frame the dive ends still
		// counts as a miss.
		if( IsMarkerBreak() ) {
			DiveMiss();
			return;
		}

		if( IsAnimationEnd(0.1f) ) {
			mdl.animation["dive_hit"].speed = mMotionSpd;
			ChangeMotion("dive_hit");
			
			mState = (int)EAct.DIVEDOWN;
		}
	}
	
	private bool DiveHit() {

		MarkerExe();

		if( IsMarkerBreak() ) {
			DiveMiss();
			return false;
		}

		
		bool ret = false;
		
		// The threshold is 0.5 at speed 1 and about 0.33 at 1.5.
		if( mdl.animation["dive_hit"].time >= 0.5f/mMotionSpd ) {

			ret = true;
		}
		return ret;
	}

	private void DiveMiss() {

		Damage(-3,true);
	
		// If that damage is fatal, Damage has already switched the state to DEAD, so the miss
		// motion is skipped.
		if( m_Param.IsDead() ) {
			return;
		}
		
		BossSound.SEPlay(SoundID.BYAKKO_MATOBREAK);
		
		mDiveAtk = false;
		
		mdl.animation["dive_miss"].speed = mMotionSpd;
		ChangeMotion("dive_miss");
		
		mState = (int)EAct.DIVEMISS;
	}
	
	private bool DiveEnd() {
		
		bool ret = false;
		
		//unityは終了フレームより、一つ少ないフレームしか取れないっぽい
		if( IsAnimationEnd(0.2f) ) {
			ret = true;
		}
		
		return ret;
	}

	private void Dead() {

		mTim = 0;
		CameraMgr.Shake(CameraMgr.eCamID.Main, 1.0f);

		mState = (int)EAct.DEADSHAKE;
	}

	/// <summary>
	/// Dropping the hit areas to layer 0 takes them off layer 8 for the dive. DIVEHIT and DIVEMISS
	/// restore them when their motion ends.
	/// </summary>
	private void MainCollisionDisable() {
		BoxCollider[]colliders = gameObject.GetComponentsInChildren<BoxCollider>();
		
		foreach( BoxCollider col in colliders ) {
			col.gameObject.layer = 0;
		}
	}
	
	private void MainCollisionEnable() {
		BoxCollider[]colliders = gameObject.GetComponentsInChildren<BoxCollider>();
		
		foreach( BoxCollider col in colliders ) {
			col.gameObject.layer = 8;
		}
	}

	/// <summary>
	/// Only objects tagged ya that carry a Sonic count. After death, a shot is retargeted to null
	/// instead of being deleted and dealing damage.
	/// </summary>
	private void WeekHit( Collider collider ) {
		
		if( collider.gameObject.tag.CompareTo("ya") == 0 ) {
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			
			if( sonic != null ) {

				if( m_Param.IsDead() ) {
					sonic.SetTarget( null );
				} else {
					sonic.Delete();
					Damage(PlayerMgr.AtkDamage(), true);
				}
			}
		}
	}

	private void MarkerHit( Collider collider, int param ) {
		
		if( collider.gameObject.tag.CompareTo("ya") == 0 ) {
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			
			// A shot breaks a marker only if that marker, chosen by param, is its own target.
			if( sonic != null && sonic.GetTraget() == GetMarker(param) ) {
				MarkerHitEffect(GetMarker(param));
				SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);
				MarkerDestroy(param);
			}
		}
	}

	protected override void Damage(int dmg, bool hit = false) {
		
		EffectObj ef = EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HITMARK_EFF, this.gameObject, 0.2f);
		Vector3 fxvec = ef.transform.localPosition;
		fxvec.y += 1.3f;
		ef.transform.localPosition = fxvec;
		
		SoundMgr.SEPlay( SoundID.SE_ENEMYHIT );
		
		DamageStart();
		
		m_Param.CalcHp(dmg);

		// The fatal hit drops koban, permanently disables the weak-point colliders, clears
		// targeting and switches to DEAD.
		if( m_Param.IsDead() ) {
			BossControl.Dead();
			
			if( GameGlobal.GameMode == GameGlobal.NORMAL ) {
				this.DropKoban(EnemyGlobal.N_TORA_KOBAN);
			} else {
				this.DropKoban(EnemyGlobal.TORA_KOBAN);
			}

			CollisionDisable();
			
			Ya.TargetDelete(this.gameObject);
			
			BossSound.SEPlay(SoundID.BYAKKO_DEAD);
			ChangeMotion("deth");
			mState = (int)EAct.DEAD;
		}
	}

	private void SkillDamage() {
		// While diving, a true IsSkillDmg deletes the markers; outside a dive, SkillCheck runs
		// instead.
		if( mDiveAtk ) {
			if( PlayerMgr.IsSkillDmg() ) {
				MarkerDelete();
			}
		} else {
			SkillCheck();
		}
	}

	private void CollisionDisable() {
		foreach( GameObject col in mColliTbl ) {
			col.GetComponent<Collider>().enabled = false;
		}
	}

	private void MarkerHitEffect( GameObject collider ) {
		// The hit effect plays on the marker's parent rather than on the marker itself.
		GameObject target = collider.transform.parent.gameObject;
		
		if( target != null ) {
			EffectObj ef = EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HITMARK_EFF, target, 0.2f);
		}
	}
}
