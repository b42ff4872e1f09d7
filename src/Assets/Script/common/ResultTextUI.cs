/*
 * Shows one of three result captions. Start instantiates the prefab hidden. In activates it, shows
 * only the child named for the given kind and plays ResultTextIN. IsEnd reports when that
 * animation has stopped, so callers poll it after In. Both need Start to have run.
 */
using UnityEngine;

/// <summary>
/// 勝利・GOOD・ゲームオーバーの文字演出
/// </summary>
public class ResultTextUI : MonoBehaviour
{
	public const int VICTORY	= 0;
	public const int GOOD		= 1;
	public const int GAMEOVER	= 2;

	public GameObject text_prefab = null;

	private static ResultTextUI instance = null;
	private static readonly string[] TextName = { "victory", "good", "gameover" };

	private GameObject text_ui = null;

	/// <summary>
	/// 文字演出開始
	/// </summary>
	public static void In( int kind ){
		instance._In( kind );
	}
	/// <summary>
	/// 演出終了
	/// </summary>
	public static bool IsEnd(){
		return !instance.text_ui.animation.isPlaying;
	}

	private void Awake(){
		instance = this.gameObject.GetComponent<ResultTextUI>();
	}
	void Start ()
	{
		text_ui = GameObject.Instantiate( this.text_prefab ) as GameObject;
		text_ui.SetActive(false);
		text_ui.transform.parent = transform;
	}

	private void _In( int kind ){
		text_ui.SetActive(true);
		for( int i = 0; i < TextName.Length; i++ ){
			// A kind outside 0–2 hides all three captions but still plays the animation.
			Util.FindChild( text_ui.transform, TextName[i] ).gameObject.SetActive( i == kind );
		}
		text_ui.animation.Play("ResultTextIN");
	}
}
