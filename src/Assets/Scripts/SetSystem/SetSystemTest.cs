/*
 * Draws the culling range of each active SetObject in the scene view, for every leader under the
 * GameObject named SetSystemMgr, coloured by set type. The other callbacks do nothing.
 */
using UnityEngine;

/// <summary>
/// テストクラス
/// </summary>
public class SetSystemTest : MonoBehaviour {
	public bool	m_async = false;
	public bool	m_temp	= false;
	
	/// <summary>
	/// Static, so one switch controls gizmo drawing for all instances.
	/// </summary>
	public static bool m_GizmoCulling = true;

	public string		m_setlabel = string.Empty;
	public string		m_camsetlabel = string.Empty;
	private GameObject	m_SetMgr;

	//初期化
	void	Awake() {
		if(GameGlobal.SeqExe) {
			return;
		}
	}

	//スタート
	void Start () {
		if(GameGlobal.SeqExe) {
			return;
		}
	}
	
	 //アップデート
	void Update () {
	}

	//アプリ終了
	void OnApplicationQuit() {
	}

	//ギズモ描画
	void OnDrawGizmos() {
		//ギズモ表示がオフなら何もしない
		if(!m_GizmoCulling)	return;

		GameObject	setmgr = GameObject.Find("SetSystemMgr");
		if(setmgr == null) {
			return;
		}
		
		SetSystemLeader[]	leaders = setmgr.GetComponentsInChildren<SetSystemLeader>();
		foreach(SetSystemLeader leader in leaders) {
			SetObject[]	objs = leader.gameObject.GetComponentsInChildren<SetObject>();
			foreach(SetObject obj in objs) {
				// Objects whose culling flag is 0 get no gizmo.
				if(obj.m_CullingFlg == 0) {
					continue;
				}

	    		//ギズモの色セット
    			switch(obj.m_Type){
    			case (int)SetObject.SetType.GIMMICK:		Gizmos.color = Color.white;	break;
    			case (int)SetObject.SetType.CHARACTER:		Gizmos.color = Color.red;	break;
    			case (int)SetObject.SetType.CAMERA:			Gizmos.color = Color.yellow;break; 
    			case (int)SetObject.SetType.EVENTPOINT:		Gizmos.color = Color.green;	break; 
    			}
				
				obj.CullingDraw();
			}
		}
	}
}
