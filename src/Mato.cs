/*
 * Breakable target. Start creates the main model from asset slot 0 and the miss model from slot 3
 * as children of this object. It routes both the "atari" and "hazure" child colliders through
 * MatoCol into ColliTrg. Damage comes from an arrow aimed at one of those colliders, or comes each
 * frame from the player's special attack while the model is on screen. Both paths go through
 * ApplyDamage. When HP reaches zero or below, ApplyDamage spawns the broken model with a coin
 * drop, resets the combo and destroys the models and colliders, and a null mdl stops any further
 * hits.
 */
using UnityEngine;

//標的
public class Mato : MonoBehaviour, ISetSystemBridge
{
	GameObject mdl;
	GameObject hazure_mdl;
	GameObject deadModelPrefab;
	MatoCol		m_AtariCol;
	MatoCol		m_HazureCol;
	/// <summary>
	/// Set in Start: 10, or 30 when the set object's TypeID is 34.
	/// </summary>
	int			m_HP		= 0;
	/// <summary>
	/// True from Start until Hazure is called. At break, true gives two coins with the hit sound
	/// and false gives one coin with the failed sound; TypeID 34 ignores it.
	/// </summary>
	bool		m_Atari		= false;

	//ISetSystemBridgeのプロパティ部分
	public int WorkInt1		{ get { return 0; } set { } }
	public int WorkInt2		{ get { return 0; } set { } }
	public int WorkInt3		{ get { return 0; } set { } }
	public int WorkInt4		{ get { return 0; } set { } }
	public int WorkInt5		{ get { return 0; } set { } }
	public int WorkInt6		{ get { return 0; } set { } }
	public float WorkFloat1	{ get { return 0; } set { } }
	public float WorkFloat2	{ get { return 0; } set { } }
	public float WorkFloat3	{ get { return 0; } set { } }
	public float WorkFloat4	{ get { return 0; } set { } }
	public float WorkFloat5	{ get { return 0; } set { } }
	public float WorkFloat6	{ get { return 0; } set { } }
	public string WorkString1 { get { return string.Empty; } set { } }
	public string WorkString2 { get { return string.Empty; } set { } }
	public string WorkString3 { get { return string.Empty; } set { } }

	public void	Hazure()
	{
		m_Atari = false;
	}

	void Start()
	{
		m_HP = 10;

		// A TypeID of 34 gets triple HP and, in ApplyDamage, the asset-4 drop instead of ordinary
		// coins.
		if (SetSystemMgr.GetSetObject(this.gameObject).TypeID == 34) {
			m_HP = 30;
		}

		GameObject objMdl = AsbUtil.GetAsbGameObject(this.gameObject, 0);
		mdl = Object.Instantiate(objMdl) as GameObject;
		// 親に設定
		mdl.transform.parent = this.gameObject.transform;
		// 座標を初期化する
		mdl.transform.localPosition = Vector3.zero;
		mdl.transform.localScale = Vector3.one;
		mdl.transform.localEulerAngles = Vector3.zero;

		objMdl = AsbUtil.GetAsbGameObject(this.gameObject, 3);
		hazure_mdl = Object.Instantiate(objMdl) as GameObject;
		// 親に設定
		hazure_mdl.transform.parent = this.gameObject.transform;
		// 座標を初期化する
		hazure_mdl.transform.localPosition = Vector3.zero;
		hazure_mdl.transform.localScale = Vector3.one;
		hazure_mdl.transform.localEulerAngles = Vector3.zero;

		// Turns off shadow casting and receiving on every child renderer, inactive ones included,
		// after both models are attached so they are covered too.
		if( GameGlobal.LowSpec() || GameGlobal.MiddleSpec() ){
			Renderer[] cmp = this.gameObject.GetComponentsInChildren<Renderer>(true);
			foreach(Renderer r in cmp){
				r.castShadows = false;
				r.receiveShadows = false;
			}
		}

		m_Atari	= true;

		//当たり判定
		Transform trs0 = Util.FindChild(this.transform, "atari");
		m_AtariCol = trs0.gameObject.GetComponent<MatoCol>();
		//外れ判定
		Transform trs1 = Util.FindChild(this.transform, "hazure");
		m_HazureCol = trs1.gameObject.GetComponent<MatoCol>();

		// Both colliders feed the same handler, so an arrow striking either one applies the same
		// damage.
		m_AtariCol.SetDelegate(ColliTrg);
		m_HazureCol.SetDelegate(ColliTrg);
	}

	void Update()
	{
		//必殺技判定
		SkillCheck();
	}

	// 必殺技のダメージ椀を受けているかどうか判定する処理
	protected void SkillCheck()
	{
		// Runs every frame while the special attack is active, so damage repeats each frame until
		// the target breaks and mdl becomes null.
		if ( PlayerMgr.IsSkillDmg() ) {
			Camera cam = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main).GetComponent<Camera>();
			if( cam != null && mdl != null ){
				Vector3 _screenPos = cam.WorldToViewportPoint(mdl.transform.position);
				// Viewport x and y strictly between 0 and 1 mean on screen, and z is depth, so the
				// model must be in front of the camera and less than 50 units away.
				if( _screenPos.x > 0 && _screenPos.x < 1 && _screenPos.y > 0 && _screenPos.y < 1 && _screenPos.z > 0 && _screenPos.z < 50 ){
					ApplyDamage(PlayerMgr.SkillDamage(), false);
				}
			}
		}
	}

	// 被弾処理
	// dmg : 減らすHP　hit : 攻撃による被弾の場合はtrue
	void ApplyDamage(int dmg, bool hit=true)
	{
		if ( hit ) {
			// エフェクトを再生
			EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HITMARK_EFF, this.gameObject, 0.2f);
		}

		// The damage is added, so a value must be negative to lower HP. For example, 10 HP plus a
		// damage of -10 gives 0 and breaks the target.
		m_HP += dmg;

		if ( m_HP <= 0 )
		{
			//破壊モデル生成
			GameObject objPrf = AsbUtil.GetAsbGameObject(this.gameObject, 1);
			// Spawned at this object's position and rotation, then parented below so it follows
			// the set object.
			GameObject obj = Object.Instantiate(objPrf, this.transform.position, this.transform.rotation) as GameObject;

			if (SetSystemMgr.GetSetObject(this.gameObject).TypeID == 34)
			{
				SoundMgr.SEPlay(SoundID.SE_MATOHIT);
				OobanMake(obj, 1);
			}
			else
			{
				if( m_Atari )
				{
					SoundMgr.SEPlay(SoundID.SE_MATOHIT);
					KobanMake(obj, 2);
				}
				else
				{
					SoundMgr.SEPlay(SoundID.SE_MATOHIT_FAILED);
					KobanMake(obj, 1);
				}
			}

			obj.SetActive(true);
			obj.transform.parent = this.gameObject.transform;

			//コンボをリセット
			PlayerMgr.MatoBreak();

			mdl.layer = 0;
			hazure_mdl.layer = 0;
			// Removes both colliders from arrow targeting before destroying them.
			Ya.TargetDelete(m_AtariCol.gameObject);
			Ya.TargetDelete(m_HazureCol.gameObject);
			Object.Destroy(m_AtariCol.gameObject);
			Object.Destroy(m_HazureCol.gameObject);
			Object.Destroy(mdl);
			Object.Destroy(hazure_mdl);
			// Destroy takes effect only at the end of the frame, so nulling mdl is what makes
			// ColliTrg and SkillCheck stop at once.
			mdl=null;
			hazure_mdl=null;
		}
	}

	private void ColliTrg(Collider collider)
	{
		// 既に壊れていたらリターン
		if( mdl == null ) return;

		// Only a Sonic arrow aimed at one of this target's colliders counts; other "ya"-tagged
		// objects passing through are ignored.
		Sonic sonic = collider.gameObject.GetComponent<Sonic>();
		//直線飛行型の弾かどうか
		if( sonic != null )
		{
			//自分をターゲットにしているかどうか
			if( sonic.GetTraget() == m_AtariCol.gameObject || sonic.GetTraget() == m_HazureCol.gameObject )
			{
				ApplyDamage(PlayerMgr.AtkDamage(), true);
				// Clearing the target makes the check above fail for this arrow afterwards, so a
				// second trigger from it, for example on the other collider, does no damage.
				sonic.SetTarget(null);
			}
		}
	}

	/// <summary>
	/// Sets up the drop on the broken model: coin model from asset 2 and the given coin count.
	/// </summary>
	void KobanMake(GameObject obj, int num){
		obj.GetComponent<DropItem>().SetMdlObject( AsbUtil.GetAsbGameObject(this.gameObject, 2) );
		obj.GetComponent<DropItem>().SetCoinNum(num);
	}

	/// <summary>
	/// Same as KobanMake but uses asset 4 and also sets zeni to 10.
	/// </summary>
	void OobanMake(GameObject obj, int num)
	{
		obj.GetComponent<DropItem>().SetMdlObject( AsbUtil.GetAsbGameObject(this.gameObject, 4) );
		obj.GetComponent<DropItem>().SetCoinNum(num);
		obj.GetComponent<DropItem>().SetZeni(10);
	}
}
