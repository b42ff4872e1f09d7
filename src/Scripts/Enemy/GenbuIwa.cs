/*
 * Drives one rock thrown by Genbu through numbered states. It rises for 1.5 s at 20 units per
 * second, waits 0.5 s, then jumps to the boss's IwaNode with a trigger collider tagged pldmg. It
 * falls until it reaches ground and stays for 7 s before breaking. Breaking by timeout, by a ya
 * projectile aimed at it or by the player's skill hides the rock, which is destroyed 0.5 s later.
 */
using UnityEngine;

/// <summary>
/// 玄武岩クラス
/// </summary>
public class GenbuIwa : MonoBehaviour {
	
	private float mTim;
	private float mLifeTim;
	private int mState;
	
	// Use this for initialization
	void Start () {
		mState = 0;
		mTim = 0.0f;
		mLifeTim = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		// Skill damage is checked in every state except breaking, so a rock can be destroyed while
		// still rising.
		SkillCheck();
		switch(mState)
		{
		case 0:					//上昇開始
			UpMov();
			mTim += Time.deltaTime;
			if(mTim >= 1.5f){
				mTim = 0.0f;
				mState++;				
			}
			break;
		case 1:
			mTim += Time.deltaTime;
			if(mTim >= 0.5f){
				mTim = 0.0f;
				SetIwaPosition();
				mState++;
			}
			break;
		case 2:
			Fall();
			if(IsGround()){	//接地
				SoundMgr.SEPlay(SoundID.SE_DOSUN);
				mTim = 0.0f;
				mLifeTim = 0.0f;
				mState++;
			}
			break;
		case 3:
			mTim += Time.deltaTime;
			if(mTim >= 0.5f){
				mTim = 0.0f;
				// Every 0.5 s after landing, a collider that has become solid is turned back into
				// an enabled trigger on layer 13.
				Collider col = gameObject.GetComponent<Collider>();
				if(col != null && col.isTrigger == false){
					col.isTrigger = true;
					col.enabled = true;
				}
				gameObject.layer = 13;
			}
			mLifeTim += Time.deltaTime;
			if(mLifeTim >= 7.0f){
				mLifeTim = 0.0f;
				BreakReq();
			}
			break;
		// State 10 is entered only through BreakReq, which has already hidden the rock.
		case 10:				//便宜上
			mTim += Time.deltaTime;
			if(mTim >= 0.5f){
				GameObject.Destroy(this.gameObject);
			}
			break;
		}
	}
	
	/// <summary>
	/// 上昇移動量を設定
	/// </summary>
	private void UpMov()
	{
		Vector3 local = transform.localPosition;
		local.y += 20.0f * Time.deltaTime;
		transform.localPosition = local;
	}
	
	/// <summary>
	/// 登場場所を取得しそこに移動
	/// </summary>
	private void SetIwaPosition()
	{
		transform.parent = null;
		transform.localPosition = Vector3.zero;
		transform.position = BossControl.GetNode("IwaNode").transform.position;
		SphereCollider col = gameObject.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = 0.75f;
		gameObject.tag = "pldmg";
		gameObject.layer = 13;//レイヤー
	}
	
	/// <summary>
	/// 落下
	/// </summary>
	private void Fall()
	{
		Vector3 diff = transform.localPosition;
		// Falls at a constant 9.8 units per second; the speed does not accelerate.
		diff.y -= 9.8f * Time.deltaTime;
		transform.localPosition = diff;
	}
	
	/// <summary>
	/// 接地
	/// </summary>
	/// <returns>接地してるかどうか</returns>
	private bool IsGround()
	{
		bool ret = false;
		Vector3 now = transform.position;
		Vector3 checkpos = now;
		checkpos.y += 2.0f;
		RaycastHit hit = new RaycastHit();
		// A zero-radius cast starts 2 units above and looks 10 units down. Once the rock is at or
		// below the hit point, it is snapped 0.5 above the ground and reported as landed.
		if(Physics.SphereCast(checkpos,0.0f,Vector3.down, out hit,10.0f)){
			if(now.y <= hit.point.y){
				now = hit.point;
				now.y += 0.5f;
				ret = true;
			}
		}
		//y座標設定
		transform.position = now;
		return ret;
	}
	
	/// <summary>
	/// jump斬りで壊す
	/// </summary>
	/// <param name="collider"> 飛来したソニック</param>
	void OnTriggerEnter(Collider collider)
	{	
		if(collider.gameObject.tag.CompareTo("ya") == 0){
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			// Only a projectile aimed at this rock breaks it, and that projectile's target is
			// cleared first.
			if(sonic != null && sonic.GetTraget() == gameObject){
				sonic.SetTarget(null);
				Damage();
			}
		}
	}
	
	/// <summary>
	/// 岩破壊
	/// </summary>
	private void Damage()
	{
		//岩破壊
		EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.HITMARK_EFF, gameObject,0.2f);
		SoundMgr.SEPlay(SoundID.SE_ENEMYHIT);						//SE
		EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.DEAD_EFF, gameObject,0.3f);
		Ya.TargetDelete(gameObject);								
		BreakReq();
	}

	/// <summary>
	/// 破壊要求
	/// </summary>
	private void BreakReq()
	{
		Collider col = gameObject.GetComponent<SphereCollider>();
		if(col != null){
			col.isTrigger = false;
			col.enabled = false;
		}
		Renderer r = gameObject.GetComponent<Renderer>();
		if(r != null){
			r.enabled = false;
		}
		mTim = 0.0f;
		mState = 10;
	}
	
	/// <summary>
	/// スキル攻撃チェック
	/// </summary>
	private void SkillCheck()
	{
		if(PlayerMgr.IsSkillDmg() && mState != 10){
			Damage();
		}
	}
}
