/*
 * Holds shared helpers: a recursive name search through descendants and a signed angle difference.
 */
using UnityEngine;

/// 共通処理
public static class Util {
	/// 子孫から名前で探す (深さ優先)
	public static Transform FindChild( Transform root, string name ){
		foreach( Transform child in root ){
			if( child.name == name ){
				return child;
			}
			Transform found = FindChild( child, name );
			if( found != null ){
				return found;
			}
		}
		return null;
	}

	/// 角度の差 a - b (度、-180より大きく180以下)
	public static float SubAngDeg( float a, float b ){
		// e.g. a=10, b=350: -340 % 360 is -340, which is at most -180, so 360 is added and the
		// result is 20.
		float sub = (a - b) % 360.0f;
		if( sub > 180.0f ){
			sub -= 360.0f;
		}
		else if( sub <= -180.0f ){
			sub += 360.0f;
		}
		return sub;
	}
}
