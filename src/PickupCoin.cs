/*
 * Collectible that homes in on the player when playerget is set. On touching an object tagged
 * "Player", it plays a sound and effect, reports its index through the optional callback, adds
 * m_getkoban through GameUI.GetZeni and destroys itself.
 */
using UnityEngine;

//追従コイン、コインと青玉、共通
public class PickupCoin : MonoBehaviour
{
	public bool				playerget;
	private bool			pickedUp;
	private GameObject		target;	// プレイヤー情報
	private int				m_getkoban = 0;

	public delegate void Get(int index);
	private int index = 0;
	Get m_getFunc = null;

	public void SetDelegate(int idx, Get func)
	{
		index = idx;
		m_getFunc = func;
	}

	public void SetGetKoban(int koban)
	{
		m_getkoban = koban;
	}

	void Awake()
	{
		// Defaults to 1, which plays the ordinary coin sound; any other value plays the other
		// pickup sound.
		m_getkoban = 1;
	}

	void Start()
	{
		if (playerget == true) {
			target = PlayerMgr.GetPlayer().gameObject;
		}

		if( GameGlobal.LowSpec() || GameGlobal.MiddleSpec() ){
			Renderer[] cmp = this.gameObject.GetComponentsInChildren<Renderer>(true);
			foreach(Renderer r in cmp){
				r.castShadows = false;
				r.receiveShadows = false;
			}
		}
	}

	void Update ()
	{
		if(playerget == true){
			Vector3 targetpos = target.transform.position;
			targetpos += new Vector3( 0f, 1.5f, 0f );
			transform.LookAt( targetpos );
			// Moves 22 units per second toward a point 1.5 above the player, then forces the x
			// rotation to 90.
			transform.Translate(0,0,22*Time.deltaTime);
			Vector3 lang = transform.localEulerAngles;
			transform.localEulerAngles = new Vector3(90f, lang.y, lang.z);
		}
	}

	void OnTriggerEnter( Collider col )
	{
		// Destroy waits until the end of the frame, so this flag stops a second trigger in the
		// same frame from paying twice.
		if(pickedUp == true) return;

		if(col.gameObject.tag.CompareTo("Player")==0)
		{
			//取得音
			if( m_getkoban == 1 )
			{
				SoundMgr.SEPlay( SoundID.SE_GETCOIN );
			}
			else
			{
				SoundMgr.SEPlay( SoundID.SE_OOBAN_GET );
			}

			pickedUp = true;
			EffectMgr.PlayOneShot(EffectMgr.COMMON, EffectMgr.COINGET_EFF, transform.position, transform.rotation);

			if (m_getFunc != null) {
				m_getFunc(index);
			}
			GameUI.GetZeni(m_getkoban);
			Destroy (this.gameObject);
		}
	}
}
