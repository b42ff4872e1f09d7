/*
 * Finds the game or UI camera and shakes it. The UI camera is found by the name GUI_Camera, the
 * main one through Camera.main. Shake puts a Shaker on the camera and reuses it, so a new call
 * replaces the one running.
 */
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

	/// time秒揺らす
	public static void Shake( eCamID id, float time ){
		// Shakes at once with a strength of 0.2.
		Shake( id, 0.0f, time, 0.2f );
	}

	/// delay秒後からtime秒、power の幅で揺らす
	public static void Shake( eCamID id, float delay, float time, float power ){
		GameObject cam = GetCameraGameObject( id );
		// Shake dereferences cam without a null check, so the camera must exist.
		Shaker shaker = cam.GetComponent<Shaker>();
		if( shaker == null ){
			shaker = cam.AddComponent<Shaker>();
		}
		shaker.Set( delay, time, power );
	}

	/// メインカメラの方へ向ける
	public static void BillBoard( Transform trs ){
		trs.rotation = GetCameraGameObject( eCamID.Main ).transform.rotation;
	}

	/// カメラを揺らす
	public class Shaker : MonoBehaviour {
		float m_Delay;
		float m_Time;
		float m_Power;
		Vector3 m_Offset = Vector3.zero;

		public void Set( float delay, float time, float power ){
			m_Delay = delay;
			m_Time = time;
			m_Power = power;
		}

		void LateUpdate(){
			// Last frame's offset is undone first, so the camera ends where it started and does
			// not drift.
			transform.localPosition -= m_Offset;
			m_Offset = Vector3.zero;
			if( m_Delay > 0.0f ){
				m_Delay -= Time.deltaTime;
			}
			else if( m_Time > 0.0f ){
				m_Time -= Time.deltaTime;
				// Each axis moves up to ±power, e.g. 0.2 moves x and y by at most 0.2 in local
				// units; z stays put.
				m_Offset = new Vector3( Random.Range(-m_Power, m_Power), Random.Range(-m_Power, m_Power), 0.0f );
				transform.localPosition += m_Offset;
			}
		}
	}
}
