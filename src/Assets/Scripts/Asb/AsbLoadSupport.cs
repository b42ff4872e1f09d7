/*
 * Loads a list of asset bundles through AsbLoadMgr and reports when all of them are ready. A
 * subclass sets the list with SetManualList and sets m_LoadState to 1. The next Update starts
 * every load and moves to 2. State 2 then checks each asset every frame until all are loaded, sets
 * m_IsLoaded and returns to 0. ResourceRelease deletes each bundle by its URL.
 */
using UnityEngine;

/// <summary>
/// リストのアセットバンドルをまとめて読み込む
/// m_LoadStateを1にするとUpdateで読み込みを始め、全部そろったらm_IsLoaded
/// </summary>
public class AsbLoadSupport : MonoBehaviour {
	public class AsbList {
		public bool					m_Uncomp;
		public string				m_Path;			// StreamingAssets/AssetBundle/からのパス
		public AssetLoadedDelegate	m_CallBack;
		public string[]				m_Asset;

		public AsbList(bool uncomp, string path, AssetLoadedDelegate cb, string[] asset) {
			m_Uncomp	= uncomp;
			m_Path		= path;
			m_CallBack	= cb;
			m_Asset		= asset;
		}
	}

	public int		m_LoadState = 0;		// 0:なし 1:読み込み開始 2:読み込み待ち
	protected bool	m_IsLoaded = false;
	AsbList[]		m_List = new AsbList[0];

	protected void SetManualList(AsbList[] list) {
		m_List = list;
	}

	void Update() {
		if( m_LoadState == 1 ) {
			foreach( AsbList l in m_List ) {
				string url = AsbLoadMgr.ConvertURL(l.m_Path, l.m_Uncomp);
				foreach( string asset in l.m_Asset ) {
					if( l.m_Uncomp ) {
						AsbLoadMgr.LoadUncomp(asset, url, l.m_CallBack);
					} else {
						AsbLoadMgr.LoadAsync(asset, url, l.m_CallBack);
					}
				}
			}
			// The requests are sent in one frame only; the next frames just poll.
			m_LoadState = 2;
		} else if( m_LoadState == 2 ) {
			foreach( AsbList l in m_List ) {
				foreach( string asset in l.m_Asset ) {
					// Stops at the first asset not yet loaded, so m_IsLoaded stays false until
					// every one reports ready.
					if( !AsbLoadMgr.IsLoaded(asset, AsbLoadMgr.ConvertURL(l.m_Path, l.m_Uncomp)) ) {
						return;
					}
				}
			}
			m_IsLoaded = true;
			m_LoadState = 0;
		}
	}

	protected void ResourceRelease() {
		foreach( AsbList l in m_List ) {
			AsbLoadMgr.Delete(AsbLoadMgr.ConvertURL(l.m_Path, l.m_Uncomp));
		}
		m_IsLoaded = false;
	}
}
