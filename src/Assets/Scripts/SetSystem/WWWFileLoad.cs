/*
 * Reads the whole file into memory. A path containing "!/assets/" is remapped onto
 * streamingAssetsPath, keeping the slash before the remainder.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// ファイルを同期で開く
/// パスでも jar:file://～!/assets/～ (StreamingAssets) でもよい
/// </summary>
public static class WWWFileLoad {
	public static Stream Open(string path) {
		int idx = path.IndexOf("!/assets/");
		if(idx >= 0) {
			path = Application.streamingAssetsPath + path.Substring(idx + 8);
		}
		return new MemoryStream(File.ReadAllBytes(path));
	}
}
