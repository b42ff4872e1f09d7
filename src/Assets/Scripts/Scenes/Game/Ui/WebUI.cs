/*
 * Shows a close button at depth 7 over the web view. On activates it; each Update while it is
 * shown, a click hides it and tells TitleUI the view is closed.
 */
using UnityEngine;

/// おすすめアプリ(WebView)の上に出す閉じるボタン
public class WebUI : MonoBehaviour {
	public static WebUI instance = null;

	private GameObject close_colli;
	private BtnUtil mBtnUtil;

	public static void On() {
		instance.close_colli.SetActive( true );
	}

	void Awake () {
		instance = gameObject.GetComponent<WebUI>();
	}

	void Start () {
		close_colli = Util.FindChild( transform , "close_colli" ).gameObject;
		BtnUI btnUi = close_colli.AddComponent<BtnUI>();
		btnUi.BtnIndex = 1;
		btnUi.Depth = 7;
		close_colli.SetActive( false );
		mBtnUtil = new BtnUtil( CameraMgr.GetCameraGameObject( CameraMgr.eCamID.UI ).GetComponent<Camera>() , 7 );
	}

	void Update () {
		if ( !close_colli.activeSelf ) return;
		mBtnUtil.Update();
		if ( mBtnUtil.TouchState() == BtnUtil.BTN_CLICK && mBtnUtil.TouchIndex() == 1 ) {
			SoundMgr.ComSEPlay( SoundID.COM_CANCEL );
			close_colli.SetActive( false );
			TitleUI.WebViewClosed();
		}
	}
}
