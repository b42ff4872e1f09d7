/*
 * An enemy that waits until the player is near, leaps up under gravity, then tracks the player and
 * throws a tofu driven by the Tofu component before backing away and removing itself. Start builds
 * the model, the tofu and its marker from asset slots 0, 1 and 2, and reshapes the spawn object
 * movobj. Each frame, Update runs damage and skill checks, then steps the ETofuState machine, then
 * turns movobj toward the player. A "ya" Sonic aimed at it deals damage. When m_Param reports
 * dead, it calls DropZeni, falls away and is destroyed.
 */
using UnityEngine;

public class TofuKozou : MonsterBase ,ISetSystemBridge
{
	
	private GameObject toufu;
	private GameObject target;
	private int mState;
	private float diff_y;
	private float atk_tim;
	private Tofu tofu_sc;
	
	/// <summary>
	/// pl_area is the range that ends EAREACHK. jump_pm is the leap's vertical speed, and bound_y
	/// is the death fall's vertical speed. speed is overwritten in Start.
	/// </summary>
	private float pl_area = 6.0f;
	private float speed = 5.0f;
	private float jump_pm = 3.0f;
	private float bound_y = 5.0f;

	
	/// <summary>
	/// These ISetSystemBridge work values always read as 0 or empty, and writes to them are
	/// dropped.
	/// </summary>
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
			m_Param = new MonsterParam(EnemyGlobal.N_TOUFU_HP);
		}
		else
		{
			m_Param = new MonsterParam(EnemyGlobal.TOUFU_HP);
		}
		
		GameObject obj = AsbUtil.GetAsbGameObject(gameObject , 0);
		mdl = Instantiate(obj) as GameObject;
		mdl.transform.parent = gameObject.transform;
		mdl.transform.localPosition = Vector3.zero;

		movobj = SetSystemMgr.GetSetObject(gameObject).gameObject;
		
		toufu = Instantiate(AsbUtil.GetAsbGameObject(gameObject , 1)) as GameObject;
		Transform t = Util.FindChild(mdl.transform,"toufu_NULL");
		toufu.transform.parent = t;
		toufu.transform.localPosition = Vector3.zero;
		toufu.transform.localEulerAngles = Vector3.zero;
		toufu.transform.localScale = Vector3.one;


		// The tofu stays parented under the model's toufu_NULL until TofuThrow detaches it, so it
		// is carried along while held.
		tofu_sc = toufu.AddComponent<Tofu>();
		tofu_sc.SetMarkerObject(Instantiate(AsbUtil.GetAsbGameObject(gameObject , 2)) as GameObject);
		
		speed = PlayerMgr.GetParam().walkSpeed;
		// Squaring makes a walk speed of 3 become 9. That one value drives both the tofu's flight
		// and Heisou.
		speed *= speed;
		tofu_sc.SetSpeed(speed);
		
		Vector3 pos =  movobj.transform.localPosition;
		// Shifts the spawn object 2 units along local x, with zero rotation and doubled scale.
		pos.x -= 2.0f;
		movobj.transform.localPosition = pos;
		Vector3 rotvec = Vector3.zero;
		movobj.transform.localEulerAngles = rotvec;
		Vector3 scale_vec = new Vector3(2.0f,2.0f,2.0f);
		movobj.transform.localScale = scale_vec;
		
		SetDmgMatObj(mdl);
		
		mPreAnim = "run";
		// Gives a 3 s delay before the first throw. AtkTime counts it down by ref during EMOV.
		atk_tim = 3.0f;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		DamageExe();
		
		SkillCheck();
		switch(mState)
		{
			case (int)ETofuState.EAREACHK :
				if(IsPlayerNear(pl_area))
				{
					mState = (int)ETofuState.EJUMP;
				}
				break;
			case (int)ETofuState.EJUMP:
				Tobidashi();
				Heisou(speed);
				break;
			case (int)ETofuState.EMOV:
				Heisou(speed);
				PlayerTiling(diff_y);
				if(AtkTime(ref atk_tim))
				{
					// atk_tim is reused here as a 0.5 s wind-up during the attack motion before
					// the tofu leaves the hand.
					atk_tim = 0.5f;
					ChangeMotion("attack");
					mState = (int)ETofuState.ETOUFU;
				}


				break;
			case (int)ETofuState.ETOUFU:
				Heisou(speed);
				PlayerTiling(diff_y);
				
				atk_tim -= Time.deltaTime;
				if(atk_tim <= 0.0)
				{
					TofuThrow();
					atk_tim = 0.0f;
					mState = (int)ETofuState.EATTACK;
				}
				break;
			case (int)ETofuState.EATTACK:
				Heisou(speed);
				PlayerTiling(diff_y);
				
				// Stays in EATTACK until the attack animation has finished, and only then starts
				// running away.
				if(!mdl.animation.isPlaying)
				{
					ChangeMotion("run");
					mState = (int)ETofuState.ERUNAWAY;
				}
				break;
				
			case (int)ETofuState.ERUNAWAY:
				PlayerTiling(diff_y);
				RunAway();
				break;
			case (int)ETofuState.DEAD:
				Heisou(speed);
				Dead();
				if(DeadTimerCount())
				{
					mState = (int)ETofuState.DESTROY;
				}
				break;
			case (int)ETofuState.DESTROY:
				// The spawn object is reactivated before this controller destroys itself.
				movobj.SetActive(true);
				Destroy(gameObject);
				break;
		}
		PlayerSearch();
	}
	
	//とうふ小僧上下
	void Tobidashi()
	{
		float target = PlayerMgr.GetPlayer().FrontPosition().y - diff_y;
		Vector3 pos = movobj.transform.localPosition;
		pos.y += jump_pm * Time.deltaTime;
		
		// The landing check only starts once jump_pm turns negative. With jump_pm at 3 and gravity
		// at 9.8, the rise lasts about 0.31 s before the fall can end EJUMP.
		if(jump_pm < 0.0f)
		{
			if( pos.y < target)
			{
				mState = (int)ETofuState.EMOV;
			}
		}
		movobj.transform.localPosition = pos;
		jump_pm -= 9.8f * Time.deltaTime;
	}
	
	void RunAway()
	{
		// Backs away 2 units/s along its own z. When the player's front z is 8 or more ahead, it
		// destroys the tofu even if it is in flight.
		movobj.transform.Translate(0,0, -2.0f * Time.deltaTime, Space.Self );
		Vector3 mov_pos = movobj.transform.position;
		float dis =  PlayerMgr.GetPlayer().FrontPosition().z - mov_pos.z;
		if(dis >= 8.0)
		{
			Destroy(toufu);
			mState = (int)ETofuState.DESTROY;
		}
	}
	
	public void TofuThrow()
	{	
		// Detaching keeps the tofu from following the model. If there is no Rigidbody, Throw is
		// never called, so the tofu stays inert but the swing sound still plays.
		toufu.transform.parent = null;
		Rigidbody rigid = toufu.GetComponent<Rigidbody>();
		if(rigid != null)
		{
			rigid.constraints = RigidbodyConstraints.None;
			rigid.AddForce(new Vector3(0.0f,  0.0f, -300.0f));
			toufu.transform.localEulerAngles = Vector3.zero;
			tofu_sc.Throw();
		}
		SoundMgr.SEPlay(SoundID.SE_SWING_ATK);
		
	}
	
	void Dead()
	{
		// bound_y starts at 5 and drops 20 per second, so the body rises for 0.25 s and then
		// falls. It is finished once world y reaches -5.
		bound_y -= 20.0f * Time.deltaTime;
		Vector3 dpos = movobj.transform.position;
		dpos.y += bound_y * Time.deltaTime;
		movobj.transform.position = dpos;
		if(dpos.y <= -5.0f)
		{
			SetSystemMgr.SetDead(gameObject,true);
			mState = (int)ETofuState.DESTROY;
		}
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
			EffectObj obj = EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.HITMARK_EFF,gameObject,0.2f);
			Vector3 pos = obj.transform.localPosition;
			// Raises the hit mark 0.27 units above the object's origin.
			pos.y += 0.27f;
			obj.transform.localPosition = pos;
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
			if (GameGlobal.GameMode == GameGlobal.NORMAL)
			{
				DropZeni(EnemyGlobal.N_TOUFU_KOBAN);
			}
			else
			{
				DropZeni(EnemyGlobal.TOUFU_KOBAN);
			}	
			
			mdl.SetActive(false);
			Ya.TargetDelete(gameObject);
			SoundMgr.VoicePlay(SoundID.VO_NOBUSUMA_DEAD);
			// Moving to layer 12 and entering DEAD from here hands control to Dead and
			// DeadTimerCount. Either one can end in DESTROY.
			gameObject.layer = 12;
			mState = (int)ETofuState.DEAD;
		}
	}

	private enum ETofuState
	{
		EAREACHK,
		EJUMP,
		EMOV,
		ETOUFU,
		EATTACK,
		ERUNAWAY,
		DEAD,
		DESTROY,
	}

	
	void PlayerSearch()
	{

		// Facing is frozen while running away, so the backward Translate keeps going in a straight
		// line.
		if(mState == (int)ETofuState.ERUNAWAY)
		{
			return;
		}
		
		if(mdl != null)
		{
			movobj.transform.LookAt(PlayerMgr.GetPlayer().FrontPosition());
			Vector3 vec = mdl.transform.localEulerAngles;
			// After LookAt, the model's local x rotation is pinned to 270.
			vec.x = 270.0f;	
			mdl.transform.localEulerAngles = vec;
		}
	}
}
