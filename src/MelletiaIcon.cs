/*
 * Loads a list of icon ads from the ad server and reports icon taps back to it, through one
 * persistent MelletiaIcon. Awake starts IconUpdate, which requests a newline-separated list of
 * image file names (sending device ID, app ID, platform and language) and then downloads each
 * image in order. GetIconList returns nothing until every download has finished. ClickIcon starts
 * JumpStore, which sends the shown names and the tapped name and opens the address the server
 * returns, or a language-specific fallback page.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

// MELLETIA アイコン広告
public class MelletiaIcon : MonoBehaviour
{
	private static MelletiaIcon s_inctance;

	private List<Texture2D> m_IconList;		// アイコン画像
	private List<string> m_IconListName;	// アイコンファイル名
	private int m_melletia_appli_uid;			// アプリID
	private bool m_load;					// 読み込み完了

	private static string s_version_id = "1";

	// アイコン取得先
	public static string GetMelletiaIconTopURL()
	{
		return "http://adserver.example/ad_icon/";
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
		StartCoroutine("IconUpdate");
	}

	void Update()
	{
	}

	// 読み込み済みアイコン一覧 (読めなかった画像はnull)
	public static Texture2D[] GetIconList()
	{
		if (s_inctance == null)
		{
			return null;
		}
		// Returns null until IconUpdate has finished every download, and also when the list
		// request failed, because m_load then stays false.
		if (s_inctance.m_load == false)
		{
			return null;
		}
		// Each index lines up with m_IconListName, so index i is the id to pass to ClickIcon for
		// icon i.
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

	// アイコンタップ
	public static void ClickIcon(int a_id)
	{
		if (s_inctance != null)
		{
			s_inctance.clickIcon(a_id);
		}
	}

	// 端末ユニークID取得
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

	// アイコン一覧と画像を取得
	IEnumerator IconUpdate()
	{
		m_load = false;

		int aplliId = m_melletia_appli_uid;
		string key = GetDeviceUniqueIdentifier();
		string version = s_version_id;
		string target = Target();
		string aplliLang = Application.systemLanguage.ToString();
		string url_param = GetMelletiaIconTopURL() + string.Format("ad_icon.php?key={0}&version={1}&appliid={2}&target={3}&lange={4}", key, version, aplliId, target, aplliLang);

		WWW www = new WWW(url_param);
		yield return www;

		if (string.IsNullOrEmpty(www.error) == false)
		{
			yield break;
		}

		// ファイル名一覧
		m_IconListName = new List<string>();
		string text = www.text;
		StringReader reader = new StringReader(text);
		string line;
		// Each response line is one image file name, and the images are fetched below in this
		// order.
		while ((line = reader.ReadLine()) != null)
		{
			m_IconListName.Add(line);
		}
		reader.Close();

		// 画像読み込み
		string url = string.Empty;
		m_IconList = new List<Texture2D>();
		Texture2D tex = null;
		for (int i = 0; i < m_IconListName.Count; i++)
		{
			url = GetMelletiaIconTopURL() + "image/" + m_IconListName[i];
			www = new WWW(url);
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				// An empty error string also counts as a failed load, and the entry stores null.
				if (www.error != null)
				{
					tex = null;
				}
				else
				{
					tex = www.texture;
				}
				m_IconList.Add(tex);
			}
			else
			{
				m_IconList.Add(null);	// 読めなかった画像も詰めずにファイル名の番号と揃える
			}
		}

		m_load = true;
	}

	// キャッシュへ保存
	public void write(string filename, byte[] bytes)
	{
		string path = GetCachePath();
		// Writes into the Ad folder under the temporary cache path; GetCachePath creates that
		// folder when it is missing.
		File.WriteAllBytes(path + "/" + filename, bytes);
	}

	private static string GetCachePath()
	{
		string path = string.Empty;
		path = Application.temporaryCachePath + "/Ad/";
		if (Directory.Exists(path) == false)
		{
			Directory.CreateDirectory(path);
		}
		return path;
	}

	private string GetCachePathWWW()
	{
		string path = string.Empty;
		path = "file://" + GetCachePath();
		return path;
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
			// Example: the names a.png and b.png give "a.png,b.png," with a trailing comma.
			displayname = displayname + m_IconListName[ii] + ",";
		}
		// a_id must be a valid index into the names loaded by a finished IconUpdate.
		string clickfilename = m_IconListName[click_id];
		string aplliLang = Application.systemLanguage.ToString();
		string target = Target();
		string url_param = GetMelletiaIconTopURL() + string.Format("ad_icon_rediect.php?key={0}&version={1}&appliid={2}&displayname={3}&lange={4}&target={5}&clickname={6}", key, version, aplliId, displayname, aplliLang, target, clickfilename);

		WWW www = new WWW(url_param);
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			// On success, the response text is the address to open.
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
		// Compares the enum name of the system language.
		if (Application.systemLanguage.ToString() == "Japanese")
		{
			return true;
		}
		return false;
	}
}
