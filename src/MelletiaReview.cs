/*
 * Fetches a review-page address from the ad server through one persistent MelletiaReview. Awake
 * starts ReviewUpdate without a purchase flag, and ConnectReview starts it again with buy 0 or 1.
 * ReviewUpdate sets m_connect, m_load and m_server_error, which ConnetStatus turns into one
 * status; GetReviewURL returns the last address received. ClickIcon and JumpStore report a tap and
 * open the address the server returns, or a language-specific fallback page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// MELLETIA レビュー誘導
public class MelletiaReview : MonoBehaviour
{
	// 通信状態
	public enum ConnectStatus
	{
		NONE,
		SUCCESS,
		ERROR,
		EXEC,
	}

	private static MelletiaReview s_inctance;

	private List<Texture2D> m_IconList = new List<Texture2D>();
	private List<string> m_IconListName = new List<string>();
	private int m_melletia_appli_uid;
	private bool m_load;
	private bool m_connect;
	private bool m_server_error;
	private string m_review_url = string.Empty;

	private static string s_version_id = "1";

	public static string GetMelletiaIconTopURL()
	{
		return "http://adserver.example/ad/";
	}

	void Awake()
	{
		if (null == s_inctance)
		{
			s_inctance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if (this != s_inctance)
		{
			Destroy(gameObject);
		}

		m_melletia_appli_uid = MelletiaBannerViewIni.m_IniMelletiaAppliID;
		// The first request sends buy 0.
		StartCoroutine("ReviewUpdate", 0);
	}

	void Update()
	{
	}

	public static Texture2D[] GetIconList()
	{
		if (s_inctance == null)
		{
			return null;
		}
		if (s_inctance.m_load == false)
		{
			return null;
		}
		// Returns null until the first ReviewUpdate finishes.
		return s_inctance.m_IconList.ToArray();
	}

	public void clickIcon(int a_id)
	{
		try
		{
			StartCoroutine("JumpStore", a_id);
		}
		catch
		{
		}
	}

	public static void ClickIcon(int a_id)
	{
		if (s_inctance != null)
		{
			s_inctance.clickIcon(a_id);
		}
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

	// レビューURL取得
	IEnumerator ReviewUpdate(int a_buy)
	{
		m_load = false;
		m_connect = true;
		m_server_error = false;

		int aplliId = m_melletia_appli_uid;
		string key = GetDeviceUniqueIdentifier();
		string version = s_version_id;
		string target = Target();
		string aplliLang = Application.systemLanguage.ToString();
		string url_param = GetMelletiaIconTopURL() + string.Format("adreview.php?key={0}&version={1}&appliid={2}&target={3}&lange={4}&buy={5}", key, version, aplliId, target, aplliLang, a_buy);

		WWW www = new WWW(url_param);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			// m_review_url changes only on success, so the previous address is kept after a failed
			// request.
			m_review_url = www.text;
		}
		else
		{
			m_server_error = true;
		}
		// m_load becomes true even after a failure; ConnetStatus tells the two apart through
		// m_server_error.
		m_load = true;
		m_connect = false;
	}

	// ストアへ移動
	IEnumerator JumpStore(int a_id)
	{
		int aplliId = m_melletia_appli_uid;
		int click_id = a_id;
		string key = GetDeviceUniqueIdentifier();
		string version = s_version_id;
		string displayname = string.Empty;
		for (int ii = 0; ii < m_IconListName.Count; ii++)
		{
			displayname = displayname + m_IconListName[ii] + ",";
		}
		// An id beyond the name list sends an empty clickname instead of indexing out of range.
		string clickfilename = click_id < m_IconListName.Count ? m_IconListName[click_id] : string.Empty;
		string aplliLang = Application.systemLanguage.ToString();
		string target = Target();
		string url_param = GetMelletiaIconTopURL() + string.Format("ad_icon_rediect.php?key={0}&version={1}&appliid={2}&displayname={3}&lange={4}&target={5}&clickname={6}", key, version, aplliId, displayname, aplliLang, target, clickfilename);

		WWW www = new WWW(url_param);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			Application.OpenURL(www.text);
		}
		else if (isJapanese())
		{
			Application.OpenURL("http://vendor.example/index_j.html");
		}
		else
		{
			Application.OpenURL("http://vendor.example/");
		}
	}

	public static bool isJapanese()
	{
		if (Application.systemLanguage.ToString() == "Japanese")
		{
			return true;
		}
		return false;
	}

	// 購入有無を付けて再取得
	public static void ConnectReview(bool a_buy)
	{
		if (s_inctance == null)
		{
			return;
		}
		int buy = 0;
		if (a_buy)
		{
			buy = 1;
		}
		// Example: ConnectReview(true) requests the address again with buy=1.
		s_inctance.StartCoroutine("ReviewUpdate", buy);
	}

	public static ConnectStatus ConnetStatus()
	{
		if (s_inctance == null)
		{
			return ConnectStatus.ERROR;
		}
		// A running request reports EXEC before any error check, so an error from an earlier run
		// is not reported while a new one is in progress.
		if (s_inctance.m_connect)
		{
			return ConnectStatus.EXEC;
		}
		if (s_inctance.m_server_error)
		{
			return ConnectStatus.ERROR;
		}
		if (s_inctance.m_load == false)
		{
			return ConnectStatus.ERROR;
		}
		return ConnectStatus.SUCCESS;
	}

	public static string GetReviewURL()
	{
		if (s_inctance == null)
		{
			return null;
		}
		// Returns an empty string until the first successful request.
		return s_inctance.m_review_url;
	}
}
