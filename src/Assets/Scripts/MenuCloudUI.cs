/*
 * Hides its object on wake, and the static In and Out show or hide it.
 */
using UnityEngine;

/// ステージセレクト中の雲
public class MenuCloudUI : MonoBehaviour {
	public static MenuCloudUI instance = null;

	public static void In() {
		instance.gameObject.SetActive( true );
	}

	public static void Out() {
		instance.gameObject.SetActive( false );
	}

	void Awake () {
		instance = gameObject.GetComponent<MenuCloudUI>();
		gameObject.SetActive( false );
	}
}
