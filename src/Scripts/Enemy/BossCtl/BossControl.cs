using UnityEngine;

/// <summary>
/// ボス戦の制御 (ボスチャプターのリグ)
/// </summary>
public class BossControl : MonoBehaviour {
	private static BossControl instance = null;

	private bool m_Start = false;		///< ボス戦開始

/// <summary>
/// ボス戦開始 (ボスチャプター以外では何もしない)
/// </summary>
	public static void BossStart() {
		if( instance == null ) {
			return;
		}
		instance.m_Start = true;
	}

/// <summary>
/// リグのノードを名前で得る
/// </summary>
	public static GameObject GetNode(string name) {
		return Util.FindChild(instance.transform, name).gameObject;
	}

	void Awake() {
		instance = this.gameObject.GetComponent<BossControl>();
	}
}
