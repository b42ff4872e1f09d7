/*
 * Singleton AsbLoadSupport that starts loading the manual bundle list chosen from SceneAsbList by
 * stage and area.
 */
using UnityEngine;

public class SceneAsb : AsbLoadSupport {
	static SceneAsb	instance = null;

	// Use this for initialization
	void Awake()
	{
		if (instance == null)
		{
			instance = this;

			IsLoaded = false;
		}
		else if (Application.isPlaying)
		{
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	//--------------------
	public static bool IsLoaded
	{
		// Reads the static instance directly, so it throws NullReferenceException when no SceneAsb
		// exists.
		get { return instance.m_IsLoaded; }
		set { instance.m_IsLoaded = value; }
	}
	
	//--------------------
	public static void LoadStart(int stage,int area)
	{
		// An out-of-range stage or area returns without loading and without changing the load
		// state.
		if(SceneAsbList.ManualList.Length <= stage)
		{
			return;
		}
		if(SceneAsbList.ManualList[stage].Length <= area)
		{
			return;
		}

		Debug.Log("ロード");
		
		instance.m_LoadState = 1;
		
		instance.SetManualList(SceneAsbList.ManualList[stage][area]);
	}
	
	//--------------------
	public static void Release()
	{
		instance.ResourceRelease();
	}
  
}
