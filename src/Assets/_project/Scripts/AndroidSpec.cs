/*
 * Sorts by system memory in MB: below 768 is 0, below 1536 is 1, else 2.
 */
using UnityEngine;

/// Android端末のスペック判定 (0:ロー 1:ミドル 2:ハイ)
public static class AndroidSpec {
	public static int GetHardType(){
		int mem = SystemInfo.systemMemorySize;

		if( mem < 768 ){
			return 0;
		}
		if( mem < 1536 ){
			return 1;
		}
		return 2;
	}
}
