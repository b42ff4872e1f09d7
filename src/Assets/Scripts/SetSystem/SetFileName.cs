/// <summary>
/// セットファイルのプレハブ名からResourcesのパスを作る
/// </summary>
public static class SetFileName {
	// 旧形式の番号順のプレハブ
	public static string[] EnemyFileTest = {
		"Prefab/Monster/Mon_Nobusuma",
		"Prefab/Monster/Mon_TofuKozou",
		"Prefab/Monster/Mon_Otoroshi",
		"Prefab/Monster/Mon_Umibouzu",
		"Prefab/Monster/Mon_Baketorii",
		"Prefab/Monster/Mon_Tensyou",
	};
	/// <summary>
	/// Indexed by number like EnemyFileTest. The entries use the same Prefab/Object/ prefix that
	/// GetObjPath adds.
	/// </summary>
	public static string[] ObjFileTest = {
		"Prefab/Object/Obj_Mato",
		"Prefab/Object/Obj_Ougi",
		"Prefab/Object/Obj_TogeSetA",
		"Prefab/Object/Obj_Tutorial",
	};

	/// <summary>
	/// Only prepends the folder; file is used as given, with no extension added.
	/// </summary>
	public static string GetObjPath(string file) {
		return "Prefab/Object/" + file;
	}

	public static string GetEnemyPath(string file) {
		return "Prefab/Monster/" + file;
	}
}
