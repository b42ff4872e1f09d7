/*
 * Moves a spinning thrown knife toward the player. Start launches it upward according to its x
 * distance to the player, Update steers it and billboards it to the main camera, and an attached
 * marker becomes a hit target after 0.4 s. Hitting the marker or a player skill calls Damage,
 * which hides the knife and shows its break model. Touching the player moves it to layer 14, which
 * stops the steering. SetBreakMdl and SetMarkerObject must be called before Damage can run, since
 * Damage uses both objects.
 */
using UnityEngine;

/// <summary>
/// 包丁クラス
/// </summary>
public class Houcho : MonoBehaviour {
	
	private bool m_HitFlg;
	private float m_pldiff;
	private GameObject mBreakMdl;
	private GameObject marker;
	private float m_mktim;
	private float speed;
	
	/// <summary>
	/// 破壊モデルを登録する
	/// </summary>
	/// <param name="m"> 破壊モデル</param>
	public void SetBreakMdl(GameObject m)
	{
		mBreakMdl = m;
		mBreakMdl.transform.parent = gameObject.transform;
		mBreakMdl.transform.localPosition = Vector3.zero;
		mBreakMdl.SetActive(false);
	}
	
	/// <summary>
	/// マーカー登録
	/// </summary>
	/// <param name="m">マーカー</param>
	public void SetMarkerObject(GameObject m)
	{
		m_mktim = 0.0f;
		marker = m;
		marker.transform.parent = gameObject.transform;
		marker.transform.localPosition = Vector3.zero;
		//マーカーの当たり判定をでかくてする
		marker.transform.localScale = new Vector3(2.0f, 2.0f,2.0f);
		Marker o = marker.AddComponent<Marker>();
		o.SetDelegate(Hit);
		//コライダ設定
		marker.GetComponent<SphereCollider>().radius = 1.3f;
		marker.SetActive(false);
	}
	
	// Use this for initialization
	void Start () {
		m_HitFlg = false;
		Vector3 org = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3(0.0f,0.0f,0.0f);
		Rigidbody body = gameObject.GetComponent<Rigidbody>();
		if(body != null){
			body.isKinematic = false;
			Vector3 ite = transform.position;
			Vector3 pl = PlayerMgr.GetPlayer().transform.position;
			m_pldiff = pl.x - ite.x;
			// Upward speed is 0.3 per unit of x distance, capped at 3.5; for example, 10 units
			// gives 3 units per second. The distance itself is then capped at 15 and later sets
			// the forward speed.
			ite.y = m_pldiff * 0.3f;
			if(ite.y >= 3.5f){
				ite.y = 3.5f;
			}
			Debug.Log(m_pldiff);
			ite.x = ite.z =0.0f;
			if(m_pldiff >= 15.0f){	//45度上限
				m_pldiff = 15.0f;
			}
			body.useGravity = false;
			body.velocity = ite;
			body.angularVelocity = new Vector3(0.0f,0.0f,360.0f);
			body.constraints = RigidbodyConstraints.FreezeRotationY
				| RigidbodyConstraints.FreezeRotationZ;
		}
		// Drift along z per second is 0.75 times the square of the player's walk speed.
		speed = PlayerMgr.GetParam().walkSpeed;
		speed *= speed;
	}
	
	// Update is called once per frame
	void Update () {
		SkillCheck();
		Vector3 euler  = transform.localEulerAngles;
		// Steering runs only before a hit and while on layer 0. Forward speed is half the capped
		// distance, for example 5 units per second for 10 units, plus a small downward drift.
		if(m_HitFlg == false && gameObject.layer == 0){
			//入射角変更
			Vector3 pl = PlayerMgr.GetPlayer().transform.position;
			transform.LookAt(pl);
			transform.Translate(0.0f,-0.45f * Time.deltaTime ,m_pldiff * 0.5f * Time.deltaTime);
			Heisou(speed*0.75f);
			//ビルボード化用
			GameObject camera = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main);
			transform.LookAt(camera.transform.position);
			// After the knife faces the camera, its yaw is offset by 70 degrees and it spins 1500
			// degrees per second about z.
			euler.y = transform.localEulerAngles.y + 70.0f;
			transform.localEulerAngles = euler;
			transform.Rotate(0.0f ,0.0f ,1500.0f * Time.deltaTime);
		}
		else{
			transform.Translate(0.0f,0.0f,0.0f);
		}
		if(marker != null){
			CameraMgr.BillBoard(marker.transform);
		}
		m_mktim += Time.deltaTime;
		if(m_mktim >= 0.4f && marker != null){
			marker.SetActive(true);
		}
	}
	
	/// <summary>
	/// 垂直移動
	/// </summary>
	/// <param name="spd">regulater difference.</param>
	protected void Heisou(float spd)
	{
		Vector3 pos = transform.position;
		pos.z += spd * Time.deltaTime;
		transform.position = pos;
	}
	
	/// <summary>
	/// スキルチェック
	/// </summary>
	private void SkillCheck()
	{
		if(PlayerMgr.IsSkillDmg() && (m_HitFlg == false)){
			Damage();
		}
	}
	
	/// <summary>
	/// ヒット時
	/// </summary>
	/// <param name="collider"> Collider.</param>
	private void Hit(Collider collider)
	{
		Damage();	
	}
	
	/// <summary>
	/// 壊れてるかチェック
	/// </summary>
	private void HitCheck()
	{
		// Once the collider is disabled, the knife moves to layer 14 and drops its marker.
		Collider col = gameObject.GetComponent<Collider>();
		if(col != null && (col.enabled == false)){
			gameObject.layer = 14;
			Destroy(marker);
			marker = null;
		}
	}	
	
	private void OnTriggerEnter(Collider collider)
	{
		if(collider.gameObject.tag.CompareTo("Player") == 0){
			gameObject.layer = 14;
		}
	}
	
	/// <summary>
	/// ダメージ処理
	/// </summary>
	private void Damage()
	{
		SoundMgr.SEPlay(SoundID.SE_HAJIKU);
		EffectMgr.PlayOneShot(EffectMgr.COMMON,EffectMgr.HITMARK_EFF, gameObject,0.2f);
		// Damage dereferences marker and mBreakMdl, and m_HitFlg stops SkillCheck from calling it
		// a second time.
		Ya.TargetDelete(marker.gameObject);
		//タグ無くし
		gameObject.tag = "Untagged";
		//コライダ無くし	
		Collider col = gameObject.GetComponent<Collider>();
		if(col != null){
			col.isTrigger = false;
			col.enabled = false;
		}
		//メッシュ無くし
		gameObject.renderer.enabled = false;	
		Destroy(marker);
		marker = null;
		m_HitFlg = true;
		//破壊モデル表示
		mBreakMdl.SetActive(true);
	}
}
