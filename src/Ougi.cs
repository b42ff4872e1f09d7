/*
 * Object that lies flat until the player approaches, rises, and can then be shattered once for a
 * drop. Start builds the model from asset 0 at angle (270, 90, 0) and attaches Ougi_Col to its
 * "ougi_col" child. It also prepares a hidden broken copy from asset 2 matching the "ougi" child.
 * Update moves mState from 0 (wait for the player within m_Area) to 1 (turn upright) to 2 (idle).
 * An aimed arrow (OugiHit) or the on-screen special attack (SkillCheck, then Damage) swaps in the
 * broken copy, adds its drop and launches it, and a null m_OugiBreak marks it as broken.
 */
using UnityEngine;

//奥義オブジェクト
public class Ougi : MonoBehaviour, ISetSystemBridge
{
	int mState;
	GameObject mdl;

	//プレイヤーオブジェクト
	protected GameObject movobj = null;
	float rot_x = 0;

	/// <summary>
	/// Distance ahead of the player, in z, at which it starts rising; set through WorkFloat1, 40 by
	/// default.
	/// </summary>
	float       m_Area      = 40;

	GameObject	m_Ougi		= null;
	GameObject	m_OugiBreak	= null;
	Ougi_Col	m_OugiCol	= null;

	//ISetSystemBridgeのプロパティ部分
	public int WorkInt1		{ get { return 0; } set { } }
	public int WorkInt2		{ get { return 0; } set { } }
	public int WorkInt3		{ get { return 0; } set { } }
	public int WorkInt4		{ get { return 0; } set { } }
	public int WorkInt5		{ get { return 0; } set { } }
	public int WorkInt6		{ get { return 0; } set { } }
	public float WorkFloat1	{ get { return m_Area; } set { m_Area=value; } }
	public float WorkFloat2	{ get { return 0; } set { } }
	public float WorkFloat3	{ get { return 0; } set { } }
	public float WorkFloat4	{ get { return 0; } set { } }
	public float WorkFloat5	{ get { return 0; } set { } }
	public float WorkFloat6	{ get { return 0; } set { } }
	public string WorkString1 { get { return string.Empty; } set { } }
	public string WorkString2 { get { return string.Empty; } set { } }
	public string WorkString3 { get { return string.Empty; } set { } }

	void Start()
	{
		//必要なオブジェクトの初期化とかをやる
		//モデルデータの初期化
		GameObject objMdl = AsbUtil.GetAsbGameObject(this.gameObject, 0);
		mdl = Object.Instantiate(objMdl) as GameObject;
		// 親に設定
		mdl.transform.parent = this.gameObject.transform;
		// 座標を初期化する
		mdl.transform.localPosition = Vector3.zero;
		mdl.transform.localEulerAngles = new Vector3(270f, 90f, 0f);
		//回転に利用
		rot_x = 270f;

		// Holds the set object's GameObject; IsPlayerNear measures from its position.
		movobj = SetSystemMgr.GetSetObject(this.gameObject).gameObject;

		Transform trs = Util.FindChild(mdl.transform, "ougi");
		m_Ougi = trs.gameObject;

		trs = Util.FindChild(mdl.transform, "ougi_col");
		// The collider helper is added here rather than found, and its own Start disables the
		// collider until ColliOn.
		m_OugiCol = trs.gameObject.AddComponent<Ougi_Col>();
		m_OugiCol.SetDelegate(OugiHit);

		//破壊モデル
		objMdl = AsbUtil.GetAsbGameObject(this.gameObject, 2);
		m_OugiBreak = Object.Instantiate(objMdl) as GameObject;
		m_OugiBreak.SetActive(false);
		m_OugiBreak.transform.parent = mdl.transform;
		// Copies the "ougi" child's local position, rotation and scale so the broken copy takes
		// the same place when swapped in.
		m_OugiBreak.transform.localPosition = m_Ougi.transform.localPosition;
		m_OugiBreak.transform.localEulerAngles = m_Ougi.transform.localEulerAngles;
		m_OugiBreak.transform.localScale = m_Ougi.transform.localScale;

		mState = 0;
	}

	void Update()
	{
		//必殺技判定
		SkillCheck();

		switch (mState)
		{
			//開始処理
			case 0:
				if (IsPlayerNear(m_Area))
				{
					mState++;
				}
				break;
			//起き上がる
			case 1:
				StandUp();
				break;
			//待機
			case 2:
				break;
		}
	}

	//プレイヤーが近いかどうか
	bool IsPlayerNear(float area)
	{
		bool ret = false;
		Vector3 posOugi = movobj.transform.position;

		// Positive only while this object lies ahead of the player's front in z. With area 40, a
		// distance of 30 starts rising, but 45 or a negative value does not.
		float dist = posOugi.z - PlayerMgr.GetPlayer().FrontPosition().z;

		if( dist > 0.0f && dist < area ){
			ret = true;
		}

		return ret;
	}

	//立ち上がる
	void StandUp()
	{
		Vector3 rot = mdl.transform.localEulerAngles;
		// At 45 degrees per second, x goes from 270 to 360 in two seconds. It is then wrapped to
		// 0, the same orientation, the collider is enabled and the state moves to idle.
		rot_x += 45.0f * Time.deltaTime;
		if (rot_x >= 360.0f) {
			m_OugiCol.ColliOn();
			rot_x = 0;
			mState++;
		}
		rot.x = rot_x;
		mdl.transform.localEulerAngles = rot;
	}

	private void OugiHit(Collider collider)
	{
		// Null means already broken, so a second arrow does nothing.
		if( m_OugiBreak == null ) return;

		EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HITMARK_EFF, m_OugiCol.gameObject, 0.5f);
		SoundMgr.SEPlay( SoundID.SE_OUGIHIT );

		Sonic sonic = collider.gameObject.GetComponent<Sonic>();
		sonic.SetTarget(null);

		Ya.TargetDelete(m_OugiCol.gameObject);
		// Must run before m_OugiBreak is nulled, since DropItem adds its component to that object.
		this.DropItem();
		
		m_OugiCol.gameObject.GetComponent<Collider>().enabled = false;
		m_OugiBreak.SetActive(true);
		m_Ougi.SetActive(false);
		Rigidbody rigid = m_OugiBreak.gameObject.GetComponent<Rigidbody>();
		rigid.constraints = RigidbodyConstraints.None;
		Vector3 rotSonic = collider.gameObject.transform.eulerAngles; 
		// The arrow's Euler angles are reused as force and torque, so the push depends on the
		// arrow's heading.
		rigid.AddRelativeForce(-rotSonic.x, rotSonic.y, -rotSonic.z);
		rigid.AddRelativeTorque(collider.gameObject.transform.eulerAngles);
		// Unparented so it moves freely instead of following mdl.
		m_OugiBreak.transform.parent = null;
		m_OugiBreak = null;
	}

	// 必殺技のダメージ椀を受けているかどうか判定する処理
	protected void SkillCheck()
	{
		if ( PlayerMgr.IsSkillDmg() ) {
			// Already broken: stop, so the per-frame check cannot break it twice.
			if (m_OugiBreak == null) return;

			if (m_Ougi == null) return;

			Camera cam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main).GetComponent<Camera>();
			if( cam != null ){
				// Same on-screen and under-50-depth test as the target, measured at the collider.
				Vector3 _screenPos = cam.WorldToViewportPoint(m_OugiCol.transform.position);
				if( _screenPos.x > 0 && _screenPos.x < 1 && _screenPos.y > 0 && _screenPos.y < 1 && _screenPos.z > 0 && _screenPos.z < 50 ){
					SoundMgr.SEPlay( SoundID.SE_OUGIHIT );
					Damage();
				}
			}
		}
	}

	private void Damage()
	{
		this.DropItem();

		m_OugiBreak.SetActive(true);
		m_Ougi.SetActive(false);
		Rigidbody rigid = m_OugiBreak.gameObject.GetComponent<Rigidbody>();
		rigid.constraints = RigidbodyConstraints.None;
		// Fixed push, since the special attack has no arrow to take a direction from.
		rigid.AddRelativeForce(new Vector3(-340f,250f, 0f));
		rigid.AddRelativeTorque(new Vector3(45f,45f,45f));
		m_OugiBreak.transform.parent = null;
		m_OugiBreak = null;
	}

	private void DropItem()
	{
		DropItem dp;
		// Expects m_OugiBreak to be non-null. The drop uses the asset-1 model with 3 coins and
		// zeni 10.
		dp = m_OugiBreak.gameObject.AddComponent<DropItem>();
		dp.enabled = true;
		dp.SetMdlObject(AsbUtil.GetAsbGameObject(this.gameObject, 1));
		dp.SetCoinNum(3);
		dp.SetZeni(10);
	}
}
