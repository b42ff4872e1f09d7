/*
 * Shows the server's recommended-apps page in a WebView that covers the screen except for a bottom
 * bar one tenth of the screen high. Create lays out m_ButtonBackRect and m_ButtonRect for a button
 * that callers draw in that bar. Call SetScreenSize before Create if the real screen size should
 * not be used. Close destroys the view once and sets isClose, while Exit and OnDestroy destroy it
 * without setting the flag.
 */
using UnityEngine;

// MELLETIA おすすめアプリ WebView
public class MelletiaMoreWebView : MonoBehaviour
{
	private WebViewObject m_WebViewObject;
	public Rect m_ButtonRect;
	public Rect m_ButtonBackRect;
	private bool m_isCallInvite;
	private bool m_isClose;
	private float m_ScreenW;
	private float m_ScreenH;
	private string s_version_id = "1";

	public static string GetMelletiaMore()
	{
		return "http://adserver.example/more/";
	}

	// 画面サイズ指定
	public void SetScreenSize(float w, float h)
	{
		m_ScreenW = w;
		m_ScreenH = h;
	}

	public bool isCallInvite
	{
		get { return m_isCallInvite; }
	}

	public bool isClose
	{
		get { return m_isClose; }
	}

	public void Exit()
	{
		if (m_WebViewObject != null)
		{
			Destroy(m_WebViewObject.gameObject);
			m_WebViewObject = null;
		}
	}

	void OnDestroy()
	{
		Exit();
	}

	private static float ReturnSmall(float a, float b)
	{
		if (a < b)
		{
			return a;
		}
		return b;
	}

	// WebView作成
	public void Create()
	{
		string url = MakeURL();
		float h = m_ScreenH;
		float w = m_ScreenW;
		// A zero means SetScreenSize was not called, so the real screen size is used instead.
		if (h == 0f)
		{
			h = Screen.height;
		}
		if (w == 0f)
		{
			w = Screen.width;
		}

		// 下部ボタン領域
		float bar_h = h * 0.1f;
		m_ButtonBackRect = new Rect(0f, h - bar_h, w, bar_h);

		float btn_w = 512f;
		float btn_h = 64f;
		float scale_h = bar_h / btn_h;
		// The 512x64 button is scaled to fit both the width and the bar. Example at 1080x1920: bar
		// 192, scale min(2.109, 3) = 2.109, button 1080x135 at x 0, y 1920 - (192 + 135) / 2 =
		// 1756.5.
		float scale = ReturnSmall(w / btn_w, scale_h);
		m_ButtonRect.x = (w - btn_w * scale) / 2f;
		m_ButtonRect.y = h - (bar_h + btn_h * scale) / 2f;
		m_ButtonRect.width = btn_w * scale;
		m_ButtonRect.height = btn_h * scale;

		m_WebViewObject = new GameObject("WebViewObject").AddComponent<WebViewObject>();
		m_WebViewObject.Init(CallBack);
		// The bottom margin equals the bar height, so the page does not cover the button bar.
		m_WebViewObject.SetMargins(0, 0, 0, (int)(h * 0.1f));
		m_WebViewObject.LoadURL(url);
		m_WebViewObject.SetVisibility(true);

		switch (Application.platform)
		{
		case RuntimePlatform.OSXEditor:
		case RuntimePlatform.OSXPlayer:
		case RuntimePlatform.IPhonePlayer:
			// On macOS and iOS this defines window.Unity.call after the page loads; it passes a
			// message by briefly inserting an iframe whose address starts with unity:.
			m_WebViewObject.EvaluateJS("window.addEventListener('load', function() {\twindow.Unity = {\t\tcall:function(msg) {\t\t\tvar iframe = document.createElement('IFRAME');\t\t\tiframe.setAttribute('src', 'unity:' + msg);\t\t\tdocument.documentElement.appendChild(iframe);\t\t\tiframe.parentNode.removeChild(iframe);\t\t\tiframe = null;\t\t}\t}}, false);");
			break;
		}
		// On every platform, a click on the page calls Unity.call('clicked'); CallBack ignores the
		// message content.
		m_WebViewObject.EvaluateJS("window.addEventListener('load', function() {\twindow.addEventListener('click', function() {\t\tUnity.call('clicked');\t}, false);}, false);");
	}

	// WebViewを閉じる
	public void Close()
	{
		// The isClose check makes repeat calls return, and it also makes CallBack return.
		if (m_WebViewObject == null || isClose)
		{
			return;
		}
		Destroy(m_WebViewObject.gameObject);
		m_WebViewObject = null;
		m_isClose = true;
	}

	private void CallBack(string Mes)
	{
		if (m_WebViewObject == null || isClose)
		{
			return;
		}
	}

	// URL組立
	private string MakeURL()
	{
		int aplliId = MelletiaBannerViewIni.m_IniMelletiaAppliID;
		string key = GetDeviceUniqueIdentifier();
		string version = s_version_id;
		string target = Target();
		string orientation = "unknown";
		// A square screen counts as landscape.
		if (Screen.width < Screen.height)
		{
			orientation = "portrait";
		}
		else
		{
			orientation = "landscape";
		}
		string aplliLang = Application.systemLanguage.ToString();
		string url = GetMelletiaMore() + string.Format("index.php?key={0}&version={1}&appliid={2}&target={3}&lange={4}&orientation={5}", key, version, aplliId, target, aplliLang, orientation);
		return url;
	}

	public static string GetDeviceUniqueIdentifier()
	{
		try
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
		catch
		{
			return "Error:deviceUniqueIdentifier";
		}
	}

	public static string Target()
	{
		return "android";
	}
}
