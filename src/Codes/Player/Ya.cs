/*
 * Drives the player's tap-to-shoot attack. A left click while HasshaOKFlg is set raycasts from the
 * main camera against layers 8, 13 and 18. A hit registers the object as a target, stores the hit
 * point, plays a lock-on or miss effect, and restarts the attack animation. Hassha then spawns a
 * normal or kabura arrow aimed at that point, gives it the target, and turns firing back on. The
 * static instance lets other code allow firing, remove targets, and ask whether a target is still
 * in m_TargetList.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ya : MonoBehaviour
{
	public GameObject Mdl;
	public GameObject KaburaYa;

	public GameObject yaStartPoint = null;
	//攻撃ターゲット　
	private List<GameObject> m_TargetList;
	public GameObject G_matoObject = null;
	//当たる座標
	private Vector3 G_matoposition;
	
	public float G_RnshaSpeed;

	private GameObject mycamera;

	public bool HasshaOKFlg = false;
	public bool KaburayaFlg = false;

	private float mKaburayaTim = 0.0f;
	private float mKaburayaRate = 1.0f;

	//生成された情報引き継ぎ用
	static public Ya instance = null;
	/// <summary>
	/// Each static helper goes through instance, which is null until some Ya has run Awake.
	/// </summary>
	static public void HasshaOK()
	{
		instance.HasshaOKFlg = true;
	}

	static public void TargetDelete(GameObject target)
	{
		instance._TargetDelete(target);
	}

	static public bool IsTargetLife(GameObject target)
	{
		return instance._IsTargetLife(target);
	}

	public void SetMatoObject( GameObject obj ){
		G_matoObject = obj;
	}

	/// <summary>
	/// Starts the kabura window. Until Update has counted one second of SubTime.KABURAYA time,
	/// Update returns early, so no clicks are checked.
	/// </summary>
	public void SetKaburaya(GameObject obj){
		G_matoObject = obj;
		KaburayaFlg = true;
		mKaburayaTim = 0.0f;
	}

	void Awake()
	{
		instance = this.gameObject.GetComponent<Ya>();

		HasshaOKFlg = false;
	}

	void Start()
	{
		mycamera = CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main);

		animation["Attack_Dup"].layer = 2;
		animation["AttackCansel"].layer = 2;
		animation["Die"].layer = 3;

		// Startup speed is one plus the table entry for the current rensya skill level.
		G_RnshaSpeed = 1.0f + GameGlobal.RensyaSpeed[GameGlobal.SKill_Rensya];

		animation["Attack_Dup"].speed = G_RnshaSpeed;

		m_TargetList = new List<GameObject>();
	}

	void Update()
	{
		if( GameGlobal.PauseFlg == true ){
			return;
		}

		// While the kabura window runs, the rest of Update is skipped, including the tutorial gate
		// and ChkTarget.
		if( KaburayaFlg == true ){
			mKaburayaTim += SubTime.deltaTime( SubTime.KABURAYA );
			if( mKaburayaTim >= 1.0f ){
				mKaburayaTim = 0.0f;
				KaburayaFlg = false;
			}
			return;
		}
		if( PlayerMgr.IsKaburaya() == true ){
			// A time scale of 0.5 gives a rate of 2, which doubles the attack animation speed set
			// in ChkTarget.
			mKaburayaRate = 1.0f / GameGlobal.KaburayaTimeScale;
		}else{
			mKaburayaRate = 1.0f;
		}

		if( GameGlobal.EndTutorial( GameGlobal.Tutorial_Attack ) == false ){
			return;
		}

		ChkTarget();
	}

	//ターゲット検知
	public bool ChkTarget(){
		bool ret = false;

		//クリック内当たり判定
		if (Input.GetMouseButtonDown(0))
		{

			//タッチ位置にColliderがついているオブジェクトがあるか?
			if(HasshaOKFlg == true){

				Ray ray = mycamera.camera.ScreenPointToRay( Input.mousePosition );
				RaycastHit hit;
				// The mask combines layers 8, 13 and 18 (256 + 8192 + 262144). Colliders on any
				// other layer are ignored.
				int layerMask =
					(1 << 8) |
					(1 << 13) |
					(1 << 18);

				if (Physics.Raycast(ray,out hit,Mathf.Infinity, layerMask)){
					if (!PlayerMgr.GetPlayer().FinishFlg){
						KaburayaFlg = false;
						// Clearing HasshaOKFlg ignores further clicks until Hassha sets it again.
						HasshaOKFlg = false;
						G_matoObject = hit.collider.gameObject;
						AddTarget(hit.collider.gameObject);
						G_matoposition = hit.point;

						// The four hit tags get the lock-on sound and effect. hazure_col gets the
						// miss effect and Mato.Hazure. Any other tag gets no effect, but the
						// attack still starts.
						if (hit.transform.gameObject.tag.CompareTo("Col_Obj") == 0 ||
							hit.transform.gameObject.tag.CompareTo("Enemy") == 0 ||
							hit.transform.gameObject.tag.CompareTo("pldmg") == 0 ||
							hit.transform.gameObject.tag.CompareTo("shot") == 0)
						{
							SoundMgr.SEPlay(SoundID.SE_KAMAE, 0.1f);
							EffectObj obj = EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.ROCK_EFF, G_matoObject);
							CalcColliderPosition(obj.gameObject, G_matoObject);
						}
						else if(hit.transform.gameObject.tag.CompareTo("hazure_col") == 0){
							SoundMgr.SEPlay( SoundID.SE_HAZURE, 0.1f );
							EffectObj obj = EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HAZURE_EFF, G_matoObject);
							CalcColliderPosition(obj.gameObject, G_matoObject);

							// Mato is looked up on the parent of the hit transform, not on the hit
							// object.
							Mato mato = hit.transform.parent.gameObject.GetComponent<Mato>();
							if( mato != null ){
								mato.Hazure();
							}
						}
						// The attack is stopped before the crossfade so that each click replays it
						// from the start.
						animation.Stop( "Jump" );
						animation.Stop( "wJump" );
						animation.Stop( "Attack_Dup" );
						animation.CrossFade( "Attack_Dup", 0.1f);
						G_RnshaSpeed = GameGlobal.RensyaSpeed[GameGlobal.SKill_Rensya] * mKaburayaRate;
						animation["Attack_Dup"].speed = G_RnshaSpeed;
						ret = true;
					}
				}
			}
		}
		return ret;
	}

	//発射砲弾を生成
	public void Hassha()
	{
		if (G_matoObject != null)
		{
			if (!PlayerMgr.GetPlayer().FinishFlg)
			{
				SoundMgr.SEPlay(SoundID.SE_HASSYA);

				GameObject sonicUnit;
				if (KaburayaFlg == true)
				{
					sonicUnit = Instantiate(KaburaYa, yaStartPoint.transform.position, transform.rotation) as GameObject;
					sonicUnit.GetComponent<Sonic>().Kaburaya = true;
				}
				else
				{
					sonicUnit = Instantiate(Mdl, yaStartPoint.transform.position, transform.rotation) as GameObject;
                }

				// A target removed through TargetDelete is dropped unless this is a kabura arrow.
				// The arrow still flies toward G_matoposition.
				if (!_IsTargetLife(G_matoObject) && !KaburayaFlg)
                {
					G_matoObject = null;
				}

				sonicUnit.transform.LookAt(G_matoposition);

				EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.HASSYA_EFF, yaStartPoint);

				Sonic sonic = sonicUnit.GetComponent<Sonic>();
				sonic.SetTarget(G_matoObject);
            }
		}
		else
		{
			animation.CrossFade( "AttackCansel", 0.25f );
		}

		// Both branches reset the speed, end kabura mode and re-enable firing, so a shot with no
		// target still frees the next click.
		animation["Attack_Dup"].speed = 1.0f;
		KaburayaFlg = false;
		HasshaOKFlg = true;
	}
	/***********************************/

	//ターゲットのセット
	private void AddTarget(GameObject obj)
	{
		// Linear scan with Unity's GameObject equality keeps each target in the list at most once.
		foreach(GameObject it in m_TargetList)
		{
			if(it == obj)
			{
				return;
			}
		}
		m_TargetList.Add(obj);
	}

	private bool _IsTargetLife(GameObject target)
	{
		bool ret = false;
		foreach(GameObject it in m_TargetList)
		{
			if(it == target)
			{
				ret = true;
				break;
			}
		}
		return ret;
	}

	//ターゲットのデリート
	void _TargetDelete(GameObject target)
	{
		// Every Sonic under the target loses its target and is detached from the target's
		// hierarchy before the target leaves the list.
		Sonic[] sonicUnits = target.GetComponentsInChildren<Sonic>();
		foreach(Sonic it in sonicUnits)
		{
			it.SetTarget(null);
			it.transform.parent = null;
        }
        m_TargetList.Remove(target);
	}

	//Efectのローカル座標に当たり判定の座標を足して正常な位置にする
	private void CalcColliderPosition(GameObject obj, GameObject target){
		// The effect's local offset is shifted by the collider centers. A local position of
		// (0,0,0) with a box center of (0,1,0) gives (0,1,0). If the target has both collider
		// kinds, both centers are added.
		Vector3 adjust = obj.transform.localPosition;

		BoxCollider boxCol = target.GetComponent<BoxCollider>();
		if( boxCol != null ){
			adjust += boxCol.center;
		}

		SphereCollider sphCol = target.GetComponent<SphereCollider>();
		if( sphCol != null ){
			adjust += sphCol.center;
		}

		obj.transform.localPosition = adjust;
	}

}
