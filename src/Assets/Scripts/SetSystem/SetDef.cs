/// <summary>
/// 旧形式セットファイルの定義
/// </summary>
public static class SetDef {
	// レコードのオブジェクトタイプ
	public enum GameObjectType {
		/// <summary>
		/// Implicit values: OBJTYPE_OBJECT is 0, OBJTYPE_SET is 1.
		/// </summary>
		OBJTYPE_OBJECT,		// 通常オブジェ
		OBJTYPE_SET,		// セットオブジェ
	}

	// セットオブジェタイプ
	public enum SetObjectType {
		SETOBJ_OBJ,			// オブジェクト
		SETOBJ_ENEMY,		// 敵
		SETOBJ_GROUP,		// グループ
		SETOBJ_COLLIDER,	// コライダー
	}
}
