/*
 * Static front end for the FadeIn whose Awake ran last. On starts the fade, and Pause and ReStart
 * forward to Fade. The Unity message methods set the static instance before base.Awake and
 * otherwise delegate to Fade, so the fade direction comes from the fadeout setting.
 */
using UnityEngine;

/******************************************************
 * ColliderMgrから呼ばれるフェードインの静的メソッド。
 ******************************************************/
public class FadeIn : Fade {
	
	public static FadeIn instance;

	/********************************************************
	 *  フェードイン処理（もし二重起動したらおかしくなります）
	 ********************************************************/
	public static void On()
	{
		instance.FadeStart = true;
	}
	public static void Pause()
	{
		instance._Pause();
	}
	public static void ReStart()
	{
		instance._ReStart();
	}
	
	/****************
	 * 　初期処理
	 ****************/
	private void Awake(){
		instance = this.gameObject.GetComponent<FadeIn>();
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
	
	private void _Pause()
	{
		base.Pause();
	}
	private void _ReStart()
	{
		base.ReStart();
	}
}
