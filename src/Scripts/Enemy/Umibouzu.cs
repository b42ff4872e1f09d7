/*
 * An enemy that starts sunk 7 units below its spawn height. When the player comes in range, it
 * plays a splash and rises back up. It then pauses, charges at both eyes and fires twin beams at
 * the player. Update runs damage and skill checks, steps the EUmiState machine, then turns the
 * model toward the player. The beams are pushed forward each frame with LineRenderers drawn from
 * each eye, and the attack collider rides the right beam. After one volley it idles in ENONE, and
 * if IsPlayerFar is true during EAREACHK it goes straight there. On death it calls DropKoban and
 * is destroyed after the death timer.
 */
using UnityEngine;

public class Umibouzu : MonsterBase ,ISetSystemBridge
{
	private GameObject tame_eff_R;
	private GameObject tame_eff_L;
	
	private GameObject beam_eff_R;
	private GameObject beam_eff_L;
	
	private Transform mAtkColli;
	
	private GameObject target;
	
	private Vector3 mBeamNext;
	private int mBeamNum;
	/// <summary>
	/// mSetYPos is the local y that In rises back to. mTim is one timer shared by every timed state
	/// and reset at each change.
	/// </summary>
	private float mSetYPos;
	private float mTim;
	
	private Vector3 mEffPos;
	
	private int mState;
	
	private float pl_area = 25.0f;
	
	public int WorkInt1
	{
		get{ return 0; }
		set{}
	}
	public int WorkInt2
	{
		get{ return 0; }
		set{}
	}
	public int WorkInt3
	{
		get{ return 0; }
		set{}
	}
	public int WorkInt4
	{
		get{ return 0; }
		set{}
	}
	public int WorkInt5
	{
		get{ return 0; }
		set{}
	}
	public int WorkInt6
	{
		get{ return 0; }
		set{}
	}
	public float WorkFloat1
	{
		get{ return 0; }
		set{}
	}
	public float WorkFloat2
	{
		get{ return 0; }
		set{}
	}
	public float WorkFloat3
	{
		get{ return 0; }
		set{}
	}
	public float WorkFloat4
	{
		get{ return 0; }
		set{}
	}
	public float WorkFloat5
	{
		get{ return 0; }
		set{}
	}
	public float WorkFloat6
	{
		get{ return 0; }
		set{}
	}
	public string WorkString1
	{
		get{ return string.Empty; }
		set{}
	}
	public string WorkString2
	{
		get{ return string.Empty; }
		set{}
	}
	public string WorkString3
	{
		get{ return string.Empty; }
		set{}
	}
	
	void Start ()
	{
		base.Start();
		if (GameGlobal.GameMode == GameGlobal.NORMAL)
		{
			m_Param = new MonsterParam(EnemyGlobal.N_UMI_HP);
		}
		else
		{
			m_Param = new MonsterParam(EnemyGlobal.UMI_HP);
		}
		
		GameObject obj = AsbUtil.GetAsbGameObject(gameObject , 0);
		mdl = Instantiate(obj) as GameObject;
		mdl.transform.parent = gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;
		
		mdl.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
		
		mAtkColli = Util.FindChild(transform,"AtkColli");

		movobj = SetSystemMgr.GetSetObject(gameObject).gameObject;
		
		// mEffPos is captured before the sink, so the splash plays 1 unit above the original spot.
		mEffPos = movobj.transform.position;
		mEffPos.y += 1.0f;
		Vector3 pos =  movobj.transform.localPosition;
		mSetYPos = pos.y;
		// Sinks 7 units so that In has a rise to perform.
		pos.y -= 7.0f;
		movobj.transform.localPosition = pos;

		mBeamNum = 0;
		SetDmgMatObj(mdl);
		
		mState = (int)EUmiState.EAREACHK;
	}
	
	// Update is called once per frame
	void Update ()
	{
		DamageExe();
		SkillCheck();
		
		switch(mState)
		{
			case (int)EUmiState.EAREACHK :
				if(IsPlayerFar(pl_area))
				{
					mState = (int)EUmiState.ENONE;
					// A far player ends the approach for good, because ENONE never changes state.
					break;
				}
				if(IsPlayerNear(pl_area))
				{
					//沖撃波演出
					SoundMgr.SEPlay(SoundID.SE_MIZU,0.2f);
					EffectObj eff = EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.SIBUKI_EFF,mEffPos,Quaternion.identity);
					eff.SizeScale(3.0f);
	
					mTim = 0.0f;
					mState = (int)EUmiState.EIN;
				}
				
				break;
			case (int)EUmiState.EIN :
				if(In())
				{
					mTim = 0.0f;
					
					mState = (int)EUmiState.EBOKE;
				}
				break;
			case (int)EUmiState.EBOKE :
				
				
				mTim += Time.deltaTime;
				// These constants are in scope in the later cases because all switch sections
				// share one block. Together they give a 1.6 s pause, a 0.8 s charge and another
				// 0.8 s before aiming.
				const float BOKE_TIME = 1.6f;
				const float REDY_TIME = 0.8f;
				if(mTim >= BOKE_TIME)
				{
					mTim = 0.0f;
					BeamReady();

					mState = (int)EUmiState.EREADY;
				}
				break;
			case (int)EUmiState.EREADY :
				
				mTim += Time.deltaTime;
				if(mTim >= REDY_TIME)
				{
					mTim = 0.0f;
					Beam();
					mState = (int)EUmiState.EATKWAIT;

				}

				break;
			case (int)EUmiState.EATKWAIT : 
				
				mTim += Time.deltaTime;
				if(mTim < REDY_TIME) break;
				SoundMgr.SEPlay(SoundID.SE_UMIBEAM);
				// Aims 1 unit short of the player's front on z. The LookAt happens once, so the
				// beams then fly straight and do not track the player.
				mBeamNext = PlayerMgr.GetPlayer().FrontPosition();
				mBeamNext.z -= 1.0f;
				
				beam_eff_R.transform.LookAt(mBeamNext);
				beam_eff_L.transform.LookAt(mBeamNext);
				mTim = 0.0f;
				mState = (int)EUmiState.EATTACK;
			break;
			
			case (int)EUmiState.EATTACK :
				if(BeamExe())
				{
					mState = (int)EUmiState.ENONE;
				}

				break;
			case (int)EUmiState.ENONE :
				break;
			case (int)EUmiState.DEAD:
				if(DeadTimerCount())
				{
					mState = (int)EUmiState.DESTROY;
				}
				break;
			case (int)EUmiState.DESTROY:
				movobj.SetActive(true);
				Destroy(gameObject);
				break;
		}
		
		PlayerSearch();
	}
	
	void PlayerSearch()
	{
		if(mdl != null)
		{
			mdl.transform.LookAt(PlayerMgr.GetPlayer().FrontPosition());
			Vector3 vec = mdl.transform.localEulerAngles;
			vec.x = 270.0f;	
			mdl.transform.localEulerAngles = vec;
		}
	}
	

	
	private bool In()
	{
		bool ret = false;
		
		Vector3 pos = movobj.transform.localPosition;
		// Each frame closes a tenth of the remaining gap. From 7 below, the first step is 0.7 and
		// the next 0.63. Reaching the 0.01 tolerance takes about 63 frames, so the rise time
		// depends on frame rate.
		pos.y += (mSetYPos - pos.y) / 10.0f;
		
		if(pos.y >= mSetYPos - 0.01f)
		{		
			ret = true;
		}
		movobj.transform.localPosition = pos;
		return(ret);

	}
	
	private void BeamReady()
	{
		// Slot 2 is the charge effect, slot 1 the beam and slot 0 the model. Both eyes share one
		// prefab.
		const int UMI_BEAM_TAME = 2;
		GameObject obj = AsbUtil.GetAsbGameObject(gameObject , UMI_BEAM_TAME);
		tame_eff_R = Instantiate(obj) as GameObject;
		tame_eff_R.transform.parent = Util.FindChild(mdl.transform,"eye_R");
		tame_eff_R.transform.localPosition = Vector3.zero;
		tame_eff_L = Instantiate(obj) as GameObject;
		tame_eff_L.transform.parent = Util.FindChild(mdl.transform,"eye_L");
		tame_eff_L.transform.localPosition = Vector3.zero;

		tame_eff_R.SetActive(true);
		tame_eff_L.SetActive(true);
	}
	
	private void Beam()
	{
		// The charge effects are only hidden here, and they stay parented to the eyes.
		tame_eff_R.SetActive(false);
		tame_eff_L.SetActive(false);
		
		GameObject obj = AsbUtil.GetAsbGameObject(gameObject , 1);
		beam_eff_R = Instantiate(obj) as GameObject;
		beam_eff_R.transform.parent = Util.FindChild(mdl.transform,"eye_R");
		beam_eff_R.transform.localPosition = Vector3.zero;
		
		beam_eff_L = Instantiate(obj) as GameObject;
		beam_eff_L.transform.parent = Util.FindChild(mdl.transform,"eye_L");
		beam_eff_L.transform.localPosition = Vector3.zero;
		
		beam_eff_R.SetActive(true);
		beam_eff_L.SetActive(true);
		
		// The attack collider is parented to the right beam, so it travels with the right beam's
		// tip.
		mAtkColli.parent = beam_eff_R.transform;
		mAtkColli.localPosition = Vector3.zero;
		

	}
	
	private bool BeamExe()
	{
		bool ret = false;
		
		// The advance is 1.5 units per frame, not per second, so beam range scales with frame
		// count.
		beam_eff_R.transform.Translate(0 , 0 , 1.5f,Space.Self);
		beam_eff_L.transform.Translate(0 , 0 , 1.5f,Space.Self);
		beam_eff_R.GetComponent<LineRenderer>().SetPosition(0,Util.FindChild(mdl.transform,"eye_R").gameObject.transform.position);
		beam_eff_R.GetComponent<LineRenderer>().SetPosition(1,beam_eff_R.transform.position);
		
		
		beam_eff_L.GetComponent<LineRenderer>().SetPosition(0,Util.FindChild(mdl.transform,"eye_L").gameObject.transform.position);
		beam_eff_L.GetComponent<LineRenderer>().SetPosition(1,beam_eff_L.transform.position);
			
		const float BEAM_ATK_TIME = 1.2f;
		mTim += Time.deltaTime;
		if(mTim >= BEAM_ATK_TIME)
		{
			// The collider is re-parented before the beams are destroyed, since destroying a
			// parent also destroys its children.
			mAtkColli.parent = transform;
			beam_eff_L.SetActive(false);
			beam_eff_R.SetActive(false);
			Destroy(beam_eff_L);
			Destroy(beam_eff_R);
			ret = true;
			
		}
		return(ret);
	}
	
	void OnTriggerEnter(Collider collider)
	{

		if (collider.gameObject.tag.CompareTo("ya") ==  0)
		{
			Sonic ss = collider.gameObject.GetComponent<Sonic>();
			if(ss != null)
			{
				if(ss.GetTraget() == gameObject)
					{
					ss.SetTarget(null);
					// A dead target does not take damage. The Sonic is deleted only if this enemy
					// survives the hit.
					if(m_Param.IsDead())
					{
						return;
					}
					
					Damage(PlayerMgr.AtkDamage());
					if(!m_Param.IsDead())
					{
						ss.Delete();	
					}
				}
			}
		}
	}
	
	protected override void Damage(int dmg,bool hit = true)
	{
		if(hit)
		{
			EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.HITMARK_EFF,gameObject,0.2f);
		}
		
		DamageStart();
		SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);
		Animation anim = gameObject.GetComponent<Animation>();
		if(anim != null)
		{
			anim.Stop();
		}
		
		m_Param.CalcHp(dmg);
		if(m_Param.IsDead())
		{
			DeadEffect();
			SoundMgr.VoicePlay(SoundID.VO_BOSS_DEAD);
			// Layer 12 and the DEAD state hand over to DeadTimerCount. The model is hidden at
			// once.
			gameObject.layer = 12;
			if (GameGlobal.GameMode == GameGlobal.NORMAL)
			{
				DropKoban(EnemyGlobal.N_UMI_KOBAN);
			}
			else
			{
				DropKoban(EnemyGlobal.UMI_KOBAN);
			}
			Ya.TargetDelete(gameObject);
			mdl.SetActive(false);
			mState = (int)EUmiState.DEAD;
		}
	}
	private enum EUmiState
	{
		EAREACHK,
		EIN,
		EBOKE,
		EREADY,
		EATKWAIT,
		EATTACK,
		ENONE,
		DEAD,
		DESTROY,
	}
}
