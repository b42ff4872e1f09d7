/*
 * Static front end for the FadeOut whose Awake ran last. On forces the rising direction and starts
 * the fade, and IsEnd reports FadeEnd so callers can poll for completion. Alpha starts from the
 * value Awake and Start chose from the fadeout setting.
 */
using UnityEngine;

/******************************************************
 * ColliderMgrから呼ばれるフェードアウトの静的メソッド。
 ******************************************************/
public class FadeOut : Fade {
	
	public static FadeOut instance;

	/********************************************************
	 *  フェードアウト処理（もし二重起動したらおかしくなります）
	 ********************************************************/
	public static void On()
	{
		instance.FadeStart = true;
		instance.fadeout = true;
	}
	/********************************************************
	 *  フェードアウト処理終了確認
	 ********************************************************/
	public static bool IsEnd()
	{
		return instance.FadeEnd;
	}
	
	/****************
	 * 　初期処理
	 ****************/
	private void Awake(){
		instance = this.gameObject.GetComponent<FadeOut>();
		base.Awake();
	}
	private void Start(){
		base.Start();
	}

	/***************************
	 * 　毎フレームの処理
	 ***************************/
	private void Update()
	{
		base.Update();
	}
}
