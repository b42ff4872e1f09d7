/*
 * Keeps a priority stack of time scales: each level from 0 to 6 holds a value and an in-use flag,
 * and the lowest in-use level decides Time.timeScale. Initialize must run before any other call.
 */
using UnityEngine;

public class TimeCtl  {
	private static int stack_depth = 7;
	public static readonly int AGENTLV;
	public static readonly int PAUSELV		 = 2;
	public static readonly int TUTORIALLV	 = 3;
	public static readonly int KABURAYALV	 = 4;
	public static readonly int TAKALV		 = 5;
	public static readonly int DMGLV		 = 6;

	private static float[] ScaleStack;
	private static bool[]  ScaleUse;
	private static int stack_idx;

	public static void Initialize(){
		ScaleStack = new float[stack_depth];
		ScaleUse   = new bool [stack_depth];

		ScaleStack[0] = 1.0f;
		stack_idx = 1;

		for(int i = 0; i < stack_depth; i++){
			ScaleUse[i] = false;
		}
		return;
	}

	/// <summary>スケールを設定</summary>
	/// <remarks>
	/// 設定された値を実際のタイムスケールに適用する。
	/// </remarks>
	public static void SetTimeScale( float s, int lv ){

		// The value is stored even when a lower level is active and takes effect once that level
		// is popped. Example: pausing at level 2 and then setting level 4 to 0.1 keeps the scale
		// at 0; popping level 2 then applies 0.1.
		ScaleStack[lv] = s;
		ScaleUse[lv] = true;

		if( !IsLowLevel(lv) ){
			//実際に反映させる
			Time.timeScale = s;
		}
		return;
	}

	/// <summary>
	/// Applies the lowest in-use level that remains, or 1 if none is in use.
	/// </summary>
	public static void PopTimeScale( int lv ){
		ScaleUse[lv] = false;

		int i = 0;
		for(i = 0; i < lv; i++ ){
			if( ScaleUse[i] == true ){
				Time.timeScale = ScaleStack[i];
				break;
			}
		}
		if( i >= lv){
			for(i = lv; i < stack_depth; i++ ){
				if( ScaleUse[i] == true ){
					Time.timeScale = ScaleStack[i];
					break;
				}
			}
		}

		if( i >= stack_depth ){
			Time.timeScale = 1.0f;
		}

		Debug.Log("pop end");
		return;
	}

	public static void TimeScaleClr(){
		ScaleStack[0] = 1.0f; 
		for(int i = 0; i < stack_depth; i++){
			ScaleUse[i] = false;
		}
		Time.timeScale = 1.0f;

		return;
	}

	private static bool IsLowLevel( int lv ){

		bool rt = false;

		if( lv == 0 ){
			return false;
		}

		for( int i = lv-1; i >=0; i--){
			if( ScaleUse[i] == true ){
				rt = true;
				break;
			}
		}
		return rt;
	}




}
