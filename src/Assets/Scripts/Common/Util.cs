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
}
