using UnityEngine;

/// カメラ管理
public static class CameraMgr {
	public enum eCamID {
		Main,		///< ゲームカメラ (MainCamera タグ)
		UI,			///< UIカメラ (GUI_Camera)
	}

	public static GameObject GetCameraGameObject( eCamID id ){
		if( id == eCamID.UI ){
			return GameObject.Find("GUI_Camera");
		}
		Camera cam = Camera.main;
		if( cam == null ){
			return null;
		}
		return cam.gameObject;
	}
}
