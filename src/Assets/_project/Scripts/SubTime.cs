/*
 * Gives each time channel a scaled real-time delta that Time.timeScale does not change. Initialize
 * must run first. UpdateDeltaTime sets one real delta per call, and deltaTime multiplies it by the
 * top of that channel's scale stack.
 */
using UnityEngine;
using System.Collections.Generic;

/// チャンネル別のゲーム時間 (Time.timeScaleに左右されない実時間 × チャンネルのスケール)
public static class SubTime {
	public const int DEFAULT  = 0;		///< ゲーム時間
	public const int KABURAYA = 1;		///< 鏑矢スロー
	public const int NO_PAUSE = 2;		///< ポーズ中も進むUI時間
	private const int CH_NUM  = 3;

	private static List<float>[] ScaleStack;
	private static float PreTime;
	private static float RealDelta;

	public static void Initialize(){
		ScaleStack = new List<float>[CH_NUM];
		for(int i = 0; i < CH_NUM; i++){
			ScaleStack[i] = new List<float>();
		}
		RealDelta = 0.0f;
	}

	public static void StartDeltaTime(){
		PreTime = Time.realtimeSinceStartup;
		RealDelta = 0.0f;
	}

	public static void UpdateDeltaTime(){
		float now = Time.realtimeSinceStartup;
		// Measures the real time since the last call, or since StartDeltaTime.
		RealDelta = now - PreTime;
		PreTime = now;
	}

	public static float deltaTime( int ch ){
		return RealDelta * GetScale( ch );
	}

	public static void TimeScale( int ch, float s ){
		ScaleStack[ch].Add( s );
	}

	public static void PopTimeScale( int ch ){
		List<float> stack = ScaleStack[ch];
		if( stack.Count > 0 ){
			stack.RemoveAt( stack.Count - 1 );
		}
	}

	public static void TimeScaleClr(){
		for(int i = 0; i < CH_NUM; i++){
			ScaleStack[i].Clear();
		}
	}

	private static float GetScale( int ch ){
		List<float> stack = ScaleStack[ch];
		if( stack.Count == 0 ){
			return 1.0f;
		}
		// The last pushed scale wins; an empty stack means 1, e.g. push 0.5 and 0.2 and deltaTime
		// uses 0.2 until it is popped.
		return stack[stack.Count - 1];
	}
}
