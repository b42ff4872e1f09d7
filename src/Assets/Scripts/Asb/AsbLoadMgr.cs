/*
 * Caches GameObjects loaded from asset bundles, keyed first by bundle URL and then by asset name.
 * Each opened bundle is kept, so later assets from the same URL reuse it. LoadAsync queues a WWW
 * request, and queued requests are collected only when GetGameObject runs Poll; IsLoaded and all
 * three load calls reach it. LoadUncomp and DirectLoad open the file at once. Unload closes a
 * bundle but keeps its loaded assets, and Delete drops both.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void AssetLoadedDelegate(GameObject obj);

/// <summary>
/// アセットバンドルのキャッシュ (URLとアセット名で管理)
/// </summary>
public static class AsbLoadMgr {
	class LoadReq {
		public string				m_Asset;
		public string				m_Url;
		public WWW					m_WWW;
		public AssetLoadedDelegate	m_CallBack;
	}

	static Dictionary<string, Dictionary<string, GameObject>>	m_Asset = new Dictionary<string, Dictionary<string, GameObject>>();
	static Dictionary<string, AssetBundle>						m_Bundle = new Dictionary<string, AssetBundle>();
	static List<LoadReq>										m_Req = new List<LoadReq>();

	//StreamingAssets/AssetBundle/からのパスをURLにする 非圧縮はファイルから直接読むのでパスのまま
	public static string ConvertURL(string path, bool uncomp) {
		string file = Application.streamingAssetsPath + "/AssetBundle/" + path;
		if( uncomp ) {
			return file;
		}
		return "file://" + file;
	}

	//WWWで読み込む
	public static void LoadAsync(string asset, string url, AssetLoadedDelegate d) {
		// If the asset is already cached, the callback fires synchronously before returning.
		if( IsLoaded(asset, url) ) {
			if( d != null ) {
				d(GetGameObject(asset, url));
			}
			return;
		}
		LoadReq req		= new LoadReq();
		req.m_Asset		= asset;
		req.m_Url		= url;
		// The download starts now. The callback runs later, inside whichever Poll first sees the
		// request done.
		req.m_WWW		= new WWW(url);
		req.m_CallBack	= d;
		m_Req.Add(req);
	}

	//非圧縮のバンドルをその場で読み込む 開いているバンドルはそれから読む
	public static void LoadUncomp(string asset, string url, AssetLoadedDelegate d) {
		if( !IsLoaded(asset, url) ) {
			// An open bundle for this URL is reused instead of opening the file again. If the file
			// can't be opened, the method returns without calling d.
			AssetBundle bundle = m_Bundle.ContainsKey(url) ? m_Bundle[url] : AssetBundle.CreateFromFile(url);
			if( bundle == null ) {
				return;
			}
			Keep(bundle, asset, url);
		}
		if( d != null ) {
			d(GetGameObject(asset, url));
		}
	}

	public static GameObject DirectLoad(string asset, string url) {
		if( !IsLoaded(asset, url) ) {
			AssetBundle bundle = m_Bundle.ContainsKey(url) ? m_Bundle[url] : AssetBundle.CreateFromFile(url.Replace("file://", ""));
			if( bundle != null ) {
				Keep(bundle, asset, url);
			}
		}
		return GetGameObject(asset, url);
	}

	public static bool IsLoaded(string asset, string url) {
		return GetGameObject(asset, url) != null;
	}

	public static GameObject GetGameObject(string asset, string url) {
		Poll();
		GameObject obj = null;
		if( m_Asset.ContainsKey(url) ) {
			m_Asset[url].TryGetValue(asset, out obj);
		}
		return obj;
	}

	//バンドルを解放する 読み込んだアセットは残す
	public static void Unload(string url) {
		if( m_Bundle.ContainsKey(url) ) {
			m_Bundle[url].Unload(false);
			m_Bundle.Remove(url);
		}
	}

	//アセットも捨てる
	public static void Delete(string url) {
		Unload(url);
		m_Asset.Remove(url);
	}

	//読み込みが終わったWWWを拾う 同じURLのバンドルが開いていればそれから読む
	static void Poll() {
		// The loop walks backwards so that RemoveAt does not shift entries not yet visited.
		for( int i = m_Req.Count - 1; i >= 0; i-- ) {
			LoadReq req = m_Req[i];
			if( !req.m_WWW.isDone ) {
				continue;
			}
			m_Req.RemoveAt(i);
			// A bundle this URL already opened takes precedence over the one the request
			// downloaded. On error the request is logged and dropped, and its callback is never
			// called.
			AssetBundle bundle = m_Bundle.ContainsKey(req.m_Url) ? m_Bundle[req.m_Url] : req.m_WWW.assetBundle;
			if( req.m_WWW.error != null || bundle == null ) {
				Debug.LogError("アセットバンドルが読み込めません : " + req.m_Url + " " + req.m_WWW.error);
				continue;
			}
			Keep(bundle, req.m_Asset, req.m_Url);
			if( req.m_CallBack != null ) {
				// Reads the entry Keep just wrote. It is null if the bundle has no GameObject by
				// that name, and IsLoaded then stays false for that asset.
				req.m_CallBack(m_Asset[req.m_Url][req.m_Asset]);
			}
		}
	}

	static void Keep(AssetBundle bundle, string asset, string url) {
		if( !m_Asset.ContainsKey(url) ) {
			m_Asset[url] = new Dictionary<string, GameObject>();
		}
		// Overwrites the entry for this asset name and the stored bundle for the URL, leaving
		// other assets under the URL in place.
		m_Asset[url][asset] = bundle.Load(asset, typeof(GameObject)) as GameObject;
		m_Bundle[url] = bundle;
	}
}
