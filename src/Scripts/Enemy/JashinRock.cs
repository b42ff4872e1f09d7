/*
 * Controls a thrown rock that flies toward a named scene node while spinning, shows a delayed
 * billboard marker, and can be shot by arrows or hit by skills. Jashin configures it straight
 * after AddComponent. Awake has already created the Rigidbody that SetVelocity uses, and the
 * marker and break model must be set before the first Update. When the rock reaches the ground or
 * loses all HP, Break hides it, starts the break model's explosion and destroys the rock 1.5 s
 * later. Coins drop only when it is destroyed by damage.
 */
using UnityEngine;

public class JashinRock : MonoBehaviour {

	private MonsterParam mParam;
	private int mIwaType = 0;
	private Rigidbody mRid = null;
	private GameObject mBreakMdl = null;
	private GameObject marker = null;
	private float m_mktim = 0.0f;
	private float mTim = 0.0f;
	private float mMarkerDis = 0.0f;
	private Vector3 mMarkerScale = Vector3.zero;
	private int m_TargetIdx = 0;
	private bool m_Break = false;
	private int mState = 0;

	private GameObject mZeniObject = null;
	private DropItem mZeniDrop = null;
	private DropItem mKobanDrop = null;
	private string zeni_prefab = "SetSystem/Object/koban_auto.asb";
	private string koban_prefab = "SetSystem/Object/koban_auto_L.asb";
	
	
	/// <summary>
	/// SetTarget picks an index into this array: 0 is the player node and 1 to 5 are rock targets.
	/// </summary>
	private string[] TargetNode = new string[6]{ "PlayerNode","RockTarget1","RockTarget2","RockTarget3","RockTarget4","RockTarget5",};
	
	public void SetTarget( int target ){
		m_TargetIdx = target;
	}

	// 引数のタイプ設定
	public void SetType(int type){
		mIwaType = type;
		mMarkerDis = 2.0f;
		mMarkerScale = new Vector3(5.0f,5.0f,5.0f);
		// Type 1, the large rock, shows a marker at scale 7 instead of 5.
		if(mIwaType == 1){
			mMarkerDis = 5.0f;
			mMarkerScale = new Vector3(7.0f,7.0f,7.0f);
		}
	}

	public void SetHp(int hp){
		mParam = new MonsterParam(hp);
	}
	
	public void SetVelocity(Vector3 v){
		mRid.velocity = v;
	}
	
	public void SetBreakMdl(GameObject m){
		mBreakMdl = m;
		mBreakMdl.transform.parent = transform;
		mBreakMdl.transform.localPosition = Vector3.zero;
		mBreakMdl.SetActive(false);
	}

	public void SetMarkerObject(GameObject m){
		m_mktim = 0.0f;
		marker = m;
		marker.transform.parent = transform;
		marker.transform.localPosition = Vector3.zero;
		marker.transform.localScale = new Vector3(5.0f,5.0f,5.0f);
		marker.layer = 0;
		marker.SetActive(false);
	}
	
	// Use this for initialization
	void Awake(){
		// Created in Awake so that SetVelocity can be called right after AddComponent.
		mRid = gameObject.AddComponent<Rigidbody>();
		mRid.useGravity = false;
		mRid.isKinematic = false;

		SphereCollider col = gameObject.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = 3.5f;

		gameObject.tag = "pldmg";
		gameObject.layer = 13;
	}
	void Start () {
		mTim = 0.0f;
		m_Break = false;

		zeni_prefab = AsbLoadMgr.ConvertURL(zeni_prefab,false);
		koban_prefab = AsbLoadMgr.ConvertURL(koban_prefab,false);
		
		// A single child holds both drop components. They stay disabled until DropItem enables
		// them.
		GameObject zeni = new GameObject();
		zeni.name = "jashin_rock_zeni";
		zeni.transform.parent = transform;
		zeni.transform.localPosition = new Vector3(0.0f,0.0f,0.0f);
		mZeniDrop = zeni.AddComponent<DropItem>();
		mZeniDrop.enabled = false;
		mKobanDrop = zeni.AddComponent<DropItem>();
		mKobanDrop.enabled = false;		
		
		mZeniObject = zeni;
	}
	
	// Update is called once per frame
	void Update () {

		// This runs in every state, but m_Break stops any damage after the rock breaks.
		SkillCheck();

		switch(mState){
			case 0:
				MarkerProc();
				Mov();
				HitCheck();
				break;
			case 1:
				mTim += Time.deltaTime;
				if(mTim >= 1.5f){
					Destroy(gameObject);
				}
			break;
		}

		// マーカー設定
		if(marker != null){
			marker.transform.localPosition = Vector3.zero;
			CameraMgr.BillBoard(marker.transform);
			Vector3 pos = transform.position;
			Vector3 mark = marker.transform.forward;
			pos += (mark * 3.0f);
			marker.transform.position = pos;
		}

	}
	
	private void Mov(){
		Vector3 rot = transform.localEulerAngles;
		Vector3 target = BossControl.GetNode(TargetNode[m_TargetIdx]).transform.position;
		// LookAt only aims the movement: the local Translate moves 50 units/s forward and 4
		// units/s down. The saved rotation is then restored and a spin of 300 degrees/s about z is
		// added.
		transform.LookAt(target);
		transform.Translate(0.0f,-4.0f * Time.deltaTime,50.0f * Time.deltaTime);
		transform.localEulerAngles = rot;
		transform.Rotate(0.0f,0.0f,300.0f*Time.deltaTime);

		if(IsGround()){
			Break();
		}
	}
	
	// マーカー出現演出
	private void MarkerProc(){
		if(marker.activeSelf){
			return;
		}
		m_mktim += Time.deltaTime;
		// The marker appears 0.4 s after the rock spawns, at its type's scale.
		if(m_mktim >= 0.4f){
			if(marker != null){
				marker.SetActive(true);
				marker.transform.localScale = mMarkerScale;
			}
		}
	}
	
	// 砕け判定
	private void HitCheck(){
		Collider col = gameObject.GetComponent<Collider>();
		// Handles a collider that has been disabled without Break running, so the rock still
		// breaks.
		if((col != null) && !col.enabled && !m_Break){
			BossSound.SEPlay(SoundID.JASHIN_ROCKDMG);
			renderer.enabled = false;
			Destroy(marker); marker = null;
			mBreakMdl.SetActive(true);
			Explosion();
			mState = 1;
		}
	}

	// 地面との接地判定
	private bool IsGround(){
		bool ground = false;
		Vector3 pos = transform.position;
		Vector3 start = pos;
		start.y += 2.0f;
		RaycastHit hit;
		hit = new RaycastHit();
		// Casts down 10 units from 2 units above the rock. The rock is grounded once it is at or
		// below the hit point.
		if(Physics.SphereCast(start,0.0f,Vector3.down,out hit,10.0f)){
			if(pos.y <= hit.point.y){
				BossSound.SEPlay(SoundID.JASHIN_ROCKDMG);
				Rigidbody rid = gameObject.GetComponent<Rigidbody>();
				rid.useGravity = false;
				rid.isKinematic = false;
				rid.constraints = RigidbodyConstraints.FreezeAll;
				ground = true;
			}
		}
		return ground;
	}

	//スキル攻撃チェック
	private void SkillCheck(){
		if(PlayerMgr.IsSkillDmg() && !m_Break){
			Damage(PlayerMgr.SkillDamage());
		}
	}
	
	// 当たり判定
	void OnTriggerEnter(Collider collider){
		if(collider.gameObject.tag.CompareTo("ya") == 0){
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			if (sonic != null) {
				// The arrow's target is cleared before damage is applied. The arrow is deleted
				// only if the rock survives.
				if(sonic.GetTraget() == gameObject){
					sonic.SetTarget( null );
					Damage(PlayerMgr.AtkDamage());
					if(!mParam.IsDead()){
						sonic.Delete();
					}
				}
			}
		}
	}
	
	private void Damage(int dmg){
		EffectObj eff = EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.HITMARK_EFF,gameObject,0.2f);
		mParam.CalcHp(dmg);
		if(mParam.IsDead()){
			// Large rocks drop 10 coins and small rocks drop 3.
			if(mIwaType == 1){
				DropItem(10);
				eff.SizeScale(2.0f);
				eff.VelocityScale(10.0f);
			}else{
				DropItem(3);
				eff.SizeScale(2.0f);
				eff.VelocityScale(5.0f);
			}
			Break();
		}
	}
	
	private void Break(){
		Ya.TargetDelete(gameObject);
		m_Break = true;
		BossSound.SEPlay(SoundID.JASHIN_ROCKDOWN);
		Collider col = gameObject.GetComponent<Collider>();
		if(col != null){
			col.isTrigger = false;
			col.enabled = false;
		}

		gameObject.tag = "Untagged";
		renderer.enabled = false;
		Destroy(marker); marker = null;
		mBreakMdl.SetActive(true);
		Explosion();
		mState = 1;
	}
	
	private void DropItem(int num){
		// Example: 10 gives 1 koban and 0 zeni; 3 gives 0 koban and 3 zeni.
		int koban = num / 10;
		int zeni = num % 10;
		// Detaching the holder keeps the drops alive after the rock destroys itself.
		mZeniObject.transform.parent = null;

		if(koban != 0){
			GameObject obj = AsbLoadMgr.GetGameObject("koban_auto_L",koban_prefab);
			mKobanDrop.enabled = true;
			mKobanDrop.SetCoinNum(koban);
			mKobanDrop.SetMdlObject(obj);
			mKobanDrop.SetZeni(10);
		}
		if(zeni != 0){
			GameObject obj = AsbLoadMgr.GetGameObject("koban_auto",zeni_prefab);
			mZeniDrop.enabled = true;
			mZeniDrop.SetCoinNum(zeni);
			mZeniDrop.SetMdlObject(obj);
			mZeniDrop.SetZeni(1);
		}
	}

	private void Explosion() {
		Rigidbody[] rbs = mBreakMdl.GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in rbs) {
			rb.mass = 1f;
			if(mIwaType == 1){
				rb.mass = 1.6f;
			}
			rb.isKinematic = false;
			// Every rigidbody in the break model gets a force of 800 within a radius of 10.
			// Large-rock pieces are heavier, at 1.6.
			rb.AddExplosionForce(800f, mBreakMdl.transform.position, 10f);
		}
	}
}
