/*
 * Reads the binary set-file format into Unity objects, either directly or through an in-memory
 * LoadBuff. LoadBinary opens the file and writes the header onto a SetSystemLeader GameObject. It
 * then walks records to the end of the stream, creating one GameObject per record and parenting it
 * by name; set records also get a SetObject subclass filled by a per-type reader. LoadBuffBinary
 * reads the same byte layout into LoadBuff without touching the scene, and BuffToObject later
 * replays that buffer onto a leader with the same creation and parenting rules. The save version
 * is read first and held in the instance field save_version, and it decides which optional fields
 * exist, so it must be set before any record is parsed, and the direct and buffer readers must
 * keep identical version gates.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class SetLoad
{
	//----------------------------------------------------------------------
	// 外部読み込みバッファ
	public class LoadBuff
	{
		/// <summary>
		/// Copied into SetLoad.save_version before any gated read, and again by _BuffToObject, so
		/// applying the buffer uses the same version gates as reading it did.
		/// </summary>
		public int save_version;							// セーブバージョン

		public string Leader_SetLabel;						// セットラベル
		public string Leader_Comment;						// コメント
		public string Leader_name;							// リーダー名

		public int m_setNum;								// セットオブジェ数
		public int m_setObjNum;								// オブジェ数
		public int m_setEneNum;								// 敵数
		
		public int m_prefabNum;								// プレハブ番号
		public string[] prefab_names;						// プレハブ名

		public int check_sum;								// チェックサムを見る
		
		/// <summary>
		/// One entry per record, in file order; _BuffToGameObject creates objects in this order, so
		/// a parent must appear before its children here just as in the file.
		/// </summary>
		public List<LBuffObject> game_object;				// オブジェクト
		
		/// <summary>
		/// Mirrors one file record. setobject stays null unless object_type is OBJTYPE_SET.
		/// </summary>
		public class LBuffObject
		{
			//------------------------------------
			// GameObjectバッファ
			public int object_type;							// タイプ(0:object 1:set)

			public string obj_name;							// オブジェクト名
			public string parent_name;						// 親オブジェクト名

			/// <summary>
			/// World and local forms are both kept because the file stores both. When applied, the
			/// later local assignments override the world ones, but every value still has to be
			/// read to keep the stream aligned.
			/// </summary>
			public Vector3 position;						// 座標
			public Vector3 localPosition;
			public Vector3 eulerAngles;
			public Vector3 localEulerAngles;
			public Quaternion rotation;
			public Quaternion localRotation;
			public Vector3 localScale;
			
			public LBuffSet setobject;						// セットオブジェクト
			
			//------------------------------------
			// セットオブジェバッファ

			public class LBuffSet
			{
				/// <summary>
				/// Also selects which part of LBuffSet is filled: the group fields, the collider
				/// fields, or, for any other value, the object number, name and transform further
				/// down.
				/// </summary>
				public int type;							// オブジェタイプ

				//---------------------------
				// オプションパラメータ

				public int m_Deptype;						// デプスタイプ
				public int m_TypeID;						// 独自オブジェクトタイプ

				//---------------------------
				// ワークパラメータ

				public long m_SetID;						// セットID(※)
				/// <summary>
				/// m_SetID is filled only for version 200 and 201 files. The two int halves come
				/// from the file from version 202, and _LoadBuffSetObject replaces any half still
				/// zero with a generated value.
				/// </summary>
				public int m_SetIDLow;
				public int m_SetIDHigh;

				public string m_GroupID;					// グループID

				public int m_WorkInt1;						// 汎用変数
				public int m_WorkInt2;
				public int m_WorkInt3;
				public int m_WorkInt4;
				public int m_WorkInt5;
				public int m_WorkInt6;

				public float m_WorkFloat1;					// 汎用変数
				public float m_WorkFloat2;
				public float m_WorkFloat3;
				public float m_WorkFloat4;
				public float m_WorkFloat5;
				public float m_WorkFloat6;


				public string m_WorkString1;				// 汎用文字
				public string m_WorkString2;
				public string m_WorkString3;

				/// <summary>
				/// Kept as 64-bit here; _BuffToSetObject narrows them to int only when applying.
				/// </summary>
				public long m_RefSetID1;					// 参照セットID
				public long m_RefSetID2;
				public long m_RefSetID3;

				public string m_PrefabPath;					// プレハブパス

				//-----------------------------------
				// オブジェクトタイプ専用

				// 0:object
				public int m_ObjectNo;						// オブジェクト番号
				
				// 2:group
				public string name;							// セットの名前
				public string m_Comment;					// コメント
				public bool m_Stay;							// 外部スペース
				//------------------
				// インスタントポップパラメータ 
				public int m_GroupType;						// グループのタイプ 

				// 再帰ポップ
				public int m_popregmax;
				public int m_poptrg;					// リポップさせるアイテムの(X)人倒したら(ぽっぽ条件が(1:通常)以外で変化)
				public int m_popmax;					// リポップする回数
				public int m_popendtype;				// 終了タイプ
				public int m_popendcount;				// 終了タイプアイテム
				public float m_popendsecond;			// 終了時間（秒）
				public int	m_popendtrgtype;			// 終了用トリガータイプ
				public int m_popendlvsetidnum;			// 終了トリガー登録数
				/// <summary>
				/// Parallel arrays of length m_popendlvsetidnum, filled only for version 203 and
				/// later; older files fill the single m_popendlabel string instead.
				/// </summary>
				public int[] m_popendlvsetidlow;		// 終了トリガーToggleObj(※)
				public int[] m_popendlvsetidhigh;		// 終了トリガーToggleObj(※)
				public string m_popendlabel;			// 終了トリガーToggleObj
			
				//------------------
				// コライダパラメータ  
				public int m_Collision;						// コリジョン
				public int m_CollisionStartup;				// 開始時コリジョン
				// ボックス
				// スフィア
				// カプセル
				public Vector3 center;
				public Vector3 size;
				public float radius;
				public float height;
				public int direction;
				/// <summary>
				/// A negative count from the file leaves m_GroupIDList as an empty array.
				/// </summary>
				public int m_GroupNum;						// グループ数
				public string[] m_GroupIDList;				// グループリスト

				//---------------------------------
				// ポジション情報
				public Vector3 position;						// 座標
				public Vector3 localPosition;
				public Vector3 eulerAngles;
				public Vector3 localEulerAngles;
				public Quaternion rotation;
				public Quaternion localRotation;
				public Vector3 localScale;
			}
		}
	}
	public LoadBuff m_LoadBuff;
	/// <summary>
	/// Per-instance state shared by every private reader. Each static entry point builds a new
	/// SetLoad, so the version from one call never leaks into another.
	/// </summary>
	private int save_version;	// セーブバージョン
	
	/// <summary>
	/// obj must be a GameObject carrying a SetSystemLeader; the loader casts it and uses the
	/// component directly. A missing file or a truncated stream surfaces as an exception from
	/// File.Open or the reader, not as a false result.
	/// </summary>
	public static bool LoadBinary(string filename, Object obj)
	{
		SetLoad set_load = new SetLoad();
		
		return set_load._LoadBinary(filename, obj);
	}

	/// <summary>
	/// buff must be non-null. Its header fields are overwritten and game_object is replaced by a
	/// new list, so nothing from a previous load survives.
	/// </summary>
	public static bool LoadBuffBinary(string filename, LoadBuff buff)
	{
		SetLoad set_load = new SetLoad();
		
		return set_load._LoadBuffBinary(filename, buff);
	}
	
	/// <summary>
	/// buff should come from LoadBuffBinary; its save_version restores the gates the reader used.
	/// </summary>
	public static bool BuffToObject(LoadBuff buff, Object obj)
	{
		SetLoad set_load = new SetLoad();
		
		return set_load._BuffToObject(buff, obj);
	}
	
	/// <summary>
	/// Header layout: int32 version, label, comment, int64 leader ID from version 201, leader name,
	/// three int32 counts, an int32 prefab count and that many strings, and an int32 checksum.
	/// Records follow up to the end of the stream.
	/// </summary>
	private bool _LoadBinary(string filename, Object obj)
	{
		// ファイルオープン
		BinaryReader read = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read));

		save_version = read.ReadInt32();		// セーブバージョン読み込み

		Debug.Log("セットバージョン: " + save_version);
		
		if(save_version != SetSystemMgr.save_version)
		{
		}

		GameObject leader_obj = obj as GameObject;
		SetSystemLeader sys_leader = leader_obj.GetComponent<SetSystemLeader>();
		// The leader keeps the file's version, not the current one.
		sys_leader.m_SetVersion = save_version;
	
		// セットセッティング読み込み
		sys_leader.m_SetLabel = read.ReadString();
		sys_leader.m_Comment = read.ReadString();
		if(save_version >= 201)
		{
			sys_leader.m_ID = read.ReadInt64();
		}
		// For files older than 201 no ID is read, so m_ID keeps whatever the component already
		// held. Only a zero ID, read or kept, is replaced by the current tick count, which gives
		// the leader a nonzero ID.
		if(sys_leader.m_ID == 0)
		{
			sys_leader.m_ID = System.DateTime.Now.Ticks;
		}
		
		// The leader remembers which file it came from; the buffer path does not set this.
		sys_leader.m_File = filename;
		
		// リーダー名読み込み
		leader_obj.name = read.ReadString();
		
		int set_num = read.ReadInt32();			// セット数読み込み	

		int set_obj_num = read.ReadInt32();			// オブジェ数読み込み	
		int set_ene_num = read.ReadInt32();			// 敵数読み込み	
		
		// プレハブ名読み込み
		int prefab_num = read.ReadInt32();			// プレハブ数読み込み	
		List<string> prefab_name = new List<string>();
		// The table has to be consumed before the checksum int32. With prefab_num 2, exactly two
		// length-prefixed strings are read before it.
		for(int p=0; p<prefab_num; ++p)
		{
			string prefab = read.ReadString();
			Debug.Log(prefab);
			prefab_name.Add(prefab);			// プレハブ名
		}
		
		int check_sum = read.ReadInt32();			// チェックサム読み込み

		if(check_sum == 0)
		{
		}
		
		// カレントノードに割り当て
		// オブジェクト
		bool ret = _LoadGameObject(read, leader_obj, set_num);
	
		// ファイルクローズ
		read.Close();
		read = null;
		
		Debug.Log("セットファイルは、正常に読み込めました");

		return ret;
	}
	
	// ゲームオブジェクト読み込み
	private bool _LoadGameObject(BinaryReader read, GameObject obj, int setNum)
	{
		// ストリームが空になるまで
		while(read.PeekChar() != -1)
		{
			// オブジェクトタイプ
			int object_type = read.ReadInt32();

			// ゲームオブジェクト作成
			GameObject game_object = new GameObject();
			
			// オブジェクト名
			game_object.name = read.ReadString();
			// 親オブジェクト名
			string parent_name = read.ReadString();

			// Records are read until PeekChar reports the end of the stream, each starting with an
			// int32 type, a name and a parent name. Parents are looked up by name among objects
			// already under the leader, so a parent's record must come earlier than its
			// children's. If no child matches but the name equals the leader's own name, the
			// object goes directly under the leader; otherwise it stays at the scene root.
			Transform t = Util.FindChild(obj.transform, parent_name);
			if(t != null)
			{
				game_object.transform.parent = t;
			}
			else
			{
				if(obj.name.CompareTo(parent_name) == 0)
				{
					game_object.transform.parent = obj.transform;
				}
			}
			
			// 座標
			Vector3 position = new Vector3();
			// Each record carries 23 floats (92 bytes) of transform data in this fixed order. All
			// of them must be read, even though later assignments override earlier ones.
			position.x = read.ReadSingle();
			position.y = read.ReadSingle();
			position.z = read.ReadSingle();
			game_object.transform.position = position;
			
			// ローカル座標
			Vector3 localPosition = new Vector3();
			localPosition.x = read.ReadSingle();
			localPosition.y = read.ReadSingle();
			localPosition.z = read.ReadSingle();
			// localPosition is written after position and replaces it, since both set the same
			// state relative to the parent just assigned.
			game_object.transform.localPosition = localPosition;
			
			// オイラー角
			Vector3 eulerAngles = new Vector3();
			eulerAngles.x = read.ReadSingle();
			eulerAngles.y = read.ReadSingle();
			eulerAngles.z = read.ReadSingle();
			game_object.transform.eulerAngles = eulerAngles;
			
			// ローカルオイラー角
			Vector3 localEulerAngles = new Vector3();
			localEulerAngles.x = read.ReadSingle();
			localEulerAngles.y = read.ReadSingle();
			localEulerAngles.z = read.ReadSingle();
			game_object.transform.localEulerAngles = localEulerAngles;
			
			// クォータニオン
			Quaternion rotation = new Quaternion();
			rotation.x = read.ReadSingle();
			rotation.y = read.ReadSingle();
			rotation.z = read.ReadSingle();
			rotation.w = read.ReadSingle();
			game_object.transform.rotation = rotation;
			
			// ローカルクォータニオン
			Quaternion localRotation = new Quaternion();
			localRotation.x = read.ReadSingle();
			localRotation.y = read.ReadSingle();
			localRotation.z = read.ReadSingle();
			localRotation.w = read.ReadSingle();
			// localRotation is the last of the four rotation writes, so it decides the final
			// orientation.
			game_object.transform.localRotation = localRotation;
			
			// ローカルスケール
			Vector3 localScale = new Vector3();
			localScale.x = read.ReadSingle();
			localScale.y = read.ReadSingle();
			localScale.z = read.ReadSingle();
			game_object.transform.localScale = localScale;
			
			//----------------------

			// オブジェクトタイプで分岐
			switch(object_type)
			{
				// Plain objects have no bytes after the transform. A type value matching neither
				// case also reads nothing more, so the next int32 is taken as the next record's
				// type.
				case (int)SetDef.GameObjectType.OBJTYPE_OBJECT:		// 通常オブジェ
					break;
				case (int)SetDef.GameObjectType.OBJTYPE_SET:
					// セットオブジェ
					_LoadSetObject(read, game_object, obj);
					break;					
			}
		}

		return true;
	}

	// セットオブジェ読み込み
	private bool _LoadSetObject(BinaryReader read, GameObject data, GameObject top)
	{
		// セット(オプション)

		int dep_type = 0;
		// Optional fields depend on the version. A version 200 file stores int32 depth type, int32
		// type, int32 TypeID, int32 SetID, group string, six ints, six floats, three strings and a
		// prefab path. A version 110 file stores only the type, TypeID, group string, three ints,
		// three floats and three strings.
		if(save_version >= 200)
		{
			dep_type = read.ReadInt32();			// デプスタイプ
		}

		// type picks the SetObject subclass added below and, after the shared fields, which type
		// reader consumes the rest.
		int type = read.ReadInt32();				// セットタイプ

		SetObject setobj = null;

		// オブジェクトタイプで分岐
		// セットオブジェタイプ
		switch(type)
		{
			case (int)SetDef.SetObjectType.SETOBJ_OBJ:			// オブジェクト
				SetObjObject setobj_object = data.AddComponent<SetObjObject>();
				setobj_object.m_Type = (int)SetDef.SetObjectType.SETOBJ_OBJ;
				setobj = setobj_object;
				break;
			case (int)SetDef.SetObjectType.SETOBJ_ENEMY:		// 敵
					SetObjEnemy setobj_enemy = data.AddComponent<SetObjEnemy>();
					setobj_enemy.m_Type = (int)SetDef.SetObjectType.SETOBJ_ENEMY;
					setobj = setobj_enemy;
				break;
			case (int)SetDef.SetObjectType.SETOBJ_GROUP:				// グループ
				SetObjGroup setobj_group = data.AddComponent<SetObjGroup>();
				setobj_group.m_Type = (int)SetDef.SetObjectType.SETOBJ_GROUP;
				setobj = setobj_group;
				break;
			case (int)SetDef.SetObjectType.SETOBJ_COLLIDER:		// コライダー
				SetObjCollider setobj_collider = data.AddComponent<SetObjCollider>();
				setobj_collider.m_Type = (int)SetDef.SetObjectType.SETOBJ_COLLIDER;
				setobj = setobj_collider;
				break;
		}
		
		// Files before 200 carry no depth type, so it stays 0.
		setobj.m_Deptype = dep_type;
		
		// オプションパラメータ
		if(save_version >= 110)
		{
			setobj.TypeID = read.ReadInt32();			// 独自オブジェクトタイプ
		}

		//----------------------
		// ワークパラメータ

		setobj.SetID = 0;										// セットＩＤ
		setobj.m_SetIDLow = 0;									// セットＩＤ
		setobj.m_SetIDHigh = 0;									// セットＩＤ
		
		// Versions 200 and 201 store a single ID (int32, then int64) in SetID. From 202 the ID is
		// stored as two int32 halves.
		if(save_version == 200)
		{
			setobj.SetID = read.ReadInt32();			// セットＩＤ
		}
		
		if(save_version == 201)
		{
			setobj.SetID = read.ReadInt64();		// セットＩＤ
		}

		if(save_version >= 202)
		{
			setobj.m_SetIDLow = read.ReadInt32();			// セットＩＤ
			setobj.m_SetIDHigh = read.ReadInt32();			// セットＩＤ
		}
		
		// 値が入っていない
		if(setobj.m_SetIDLow == 0)
		{
			// Any half still zero after the reads above is filled from the SetSystemMgr
			// generators, so older files and files holding zeros end up with nonzero halves.
			setobj.m_SetIDLow = SetSystemMgr.GenerateSetIDLow();	// セットＩＤ
		}
		
		// 値が入っていない
		if(setobj.m_SetIDHigh == 0)
		{
			setobj.m_SetIDHigh = SetSystemMgr.GenerateSetIDHigh();	// セットＩＤ
		}
		
		setobj.m_GroupID = read.ReadString();			// グループＩＤ
		
		setobj.m_WorkInt1 = read.ReadInt32();			// 汎用変数
		setobj.m_WorkInt2 = read.ReadInt32();
		setobj.m_WorkInt3 = read.ReadInt32();
		// Version 200 widened the work block from three to six ints and floats; older files supply
		// only the first three of each, and the rest keep the component's values.
		if(save_version >= 200)
		{
			setobj.m_WorkInt4 = read.ReadInt32();
			setobj.m_WorkInt5 = read.ReadInt32();
			setobj.m_WorkInt6 = read.ReadInt32();
		}
		
		setobj.m_WorkFloat1 = read.ReadSingle();		// 汎用変数
		setobj.m_WorkFloat2 = read.ReadSingle();		
		setobj.m_WorkFloat3 = read.ReadSingle();		
		if(save_version >= 200)
		{
			setobj.m_WorkFloat4 = read.ReadSingle();		
			setobj.m_WorkFloat5 = read.ReadSingle();		
			setobj.m_WorkFloat6 = read.ReadSingle();		
		}
		
		if(save_version >= 110)
		{
			setobj.m_WorkString1 = read.ReadString();		// 汎用文字
			setobj.m_WorkString2 = read.ReadString();		
			setobj.m_WorkString3 = read.ReadString();		
		}
		
		if(save_version >= 201)
		{
			// Stored as int64 but cast to int, which keeps only the low 32 bits in an unchecked
			// context; 4294967301 becomes 5.
			setobj.m_RefSetID1Low = (int)read.ReadInt64();			// 参照セットＩＤ
			setobj.m_RefSetID2Low = (int)read.ReadInt64();			// 参照セットＩＤ
			setobj.m_RefSetID3Low = (int)read.ReadInt64();			// 参照セットＩＤ
		}
		if(save_version >= 200)
		{
			setobj.m_PrefabPath = read.ReadString();				// プレハブパス
		}
		
		//----------------------
		// セットオブジェタイプで分岐

		switch(type)
		{
			// オブジェクト
			case (int)SetDef.SetObjectType.SETOBJ_OBJ:
				// Each case consumes the bytes that follow the shared fields; a type outside these
				// four reads nothing more.
				_LoadSetObjObject(read, data, top);
				break;
			// 敵
			case (int)SetDef.SetObjectType.SETOBJ_ENEMY:
				_LoadSetObjEnemy(read, data, top);
				break;
			// グループ
			case (int)SetDef.SetObjectType.SETOBJ_GROUP:
				_LoadSetObjGroup(read, data, top);
				break;
			// コライダー
			case (int)SetDef.SetObjectType.SETOBJ_COLLIDER:
				_LoadSetObjCollider(read, data, top);
				break;
		}

		return true;
	}
	
	// オブジェクト
	private bool _LoadSetObjObject(BinaryReader read, GameObject data, GameObject top)
	{
		// 実体のクラスを取得
		SetObjObject setobj = data.GetComponent<SetObjObject>();
		
		// オブジェクト固有のパラメータ
		// オブジェクト番号
		setobj.m_ObjectNo = read.ReadInt32();
		
		// _LoadPrefabData writes into setobj.m_Object, so it runs only after LoadObject has been
		// given the number.
		setobj.LoadObject(setobj.m_ObjectNo);
		
		// プレハブが持っているデータを保存
		// プレハブデータ
		_LoadPrefabData(read, setobj);	
	
		setobj.SetWork();

		// BridgeCall runs only outside play mode; the buffer path never calls it.
		if(Application.isPlaying){}
		else
		{
			setobj.BridgeCall();
		}

		return true;
	}

	// 敵
	private bool _LoadSetObjEnemy(BinaryReader read, GameObject data, GameObject top)
	{
		// 実体のクラスを取得
		SetObjEnemy setobj = data.GetComponent<SetObjEnemy>();
		
		// オブジェクト固有のパラメータ
		// オブジェクト番号
		setobj.m_EnemyNo = read.ReadInt32();
		
		// Same byte layout as an object record; the number goes into m_EnemyNo.
		setobj.LoadObject(setobj.m_EnemyNo);
		
		// プレハブが持っているデータを保存
		// プレハブデータ
		_LoadPrefabData(read, setobj);	
	
		setobj.SetWork();

		if(Application.isPlaying){}
		else
		{
			setobj.BridgeCall();
		}

		return true;
	}
	
	// グループ
	private bool _LoadSetObjGroup(BinaryReader read, GameObject data, GameObject top)
	{
		// Stays true unless the INFPOP reader reports otherwise.
		bool ret = true;
		
		// 実体のクラスを取得
		SetObjGroup group = data.GetComponent<SetObjGroup>();

		// コメント
		group.m_Comment = read.ReadString();

		// パニック確認のタイミング
		group.m_Stay = read.ReadBoolean();

		// Files before 110 end a group after the comment and m_Stay; no group type is read.
		if(save_version >= 110)
		{
			// グループタイプ
			group.m_GroupType = read.ReadInt32();
			
			// グループタイプに応じた個別パラメータ
			switch(group.m_GroupType)
			{
				// インスタント
				case (int)SetObjGroup.emGroupType.GTYPE_INSTANT:
					break;
				// アペンド
				case (int)SetObjGroup.emGroupType.GTYPE_APPEND:
					break;
				// インファイトポップ
				case (int)SetObjGroup.emGroupType.GTYPE_INFPOP:
					// Only INFPOP carries extra bytes; the other group types end right after the
					// type int32. A SetInfPop component is added after its data is read.
					ret = _LoadSetObjGroupInfpop(read, group);
					// インフポップ用ポップコンポーネント追加
					data.AddComponent<SetInfPop>();
					break;
				// 入れ替わりポップ
				case (int)SetObjGroup.emGroupType.GTYPE_UPDOWNPOP:
					break;
				// 巡回ポップ
				case (int)SetObjGroup.emGroupType.GTYPE_JUNKPOP:
					break;
			}
		}
		else
		{
		}
		return ret;
	}

	// グループタイプ別	インフポップ
	private bool _LoadSetObjGroupInfpop(BinaryReader read, SetObjGroup group)
	{
		// 再帰ポップ
		group.m_popregmax = read.ReadInt32();			// リポップスポットの最大
		group.m_poptrg = read.ReadInt32();				// リポップさせるアイテムの(X)人倒したら(ぽっぽ条件が(1:通常)以外で変化)
		group.m_popmax = read.ReadInt32();				// リポップする回数
		group.m_popendtype = read.ReadInt32();			// 終了タイプ
		group.m_popendcount = read.ReadInt32();			// 終了タイプアイテム
		
		// From version 203: a float, an int32 trigger type, a count N and N low/high pairs read
		// interleaved. With N = 2, four int32s follow, read as low0, high0, low1, high1.
		// m_popendtrgIndex is sized to match and left for other code to fill.
		if(save_version >= 203)
		{
			group.m_popendsecond = read.ReadSingle();		// 終了時間（秒）
			group.m_popendtrgtype = read.ReadInt32();		// 終了用トリガータイプ
			group.m_popendlvsetidnum = read.ReadInt32();	// 終了トリガー登録数
			group.m_popendlvsetidlow = new int[group.m_popendlvsetidnum];
			group.m_popendlvsetidhigh = new int[group.m_popendlvsetidnum];
			group.m_popendtrgIndex = new int[group.m_popendlvsetidnum];
			for(int i=0; i<group.m_popendlvsetidnum; ++i)
			{
				group.m_popendlvsetidlow[i] = read.ReadInt32();		// 終了トリガーToggleObj(※)
				group.m_popendlvsetidhigh[i] = read.ReadInt32();		// 終了トリガーToggleObj(※)
			}
		}
		else
		{
			// Before 203, a single label string is stored and wrapped in a one-element array.
			group.m_popendlabel = new string[1];
			group.m_popendlabel[0] = read.ReadString();		// 終了トリガーToggleObj
		}
		
		return true;
	}
	
	// コライダー
	private bool _LoadSetObjCollider(BinaryReader read, GameObject data, GameObject top)
	{
		// 実体のクラスを取得
		SetObjCollider setobj = data.GetComponent<SetObjCollider>();
		
		// オブジェクト固有のパラメータ
		// コリジョンタイプ
		setobj.m_Collision = read.ReadInt32();
		// 開始時コリジョンタイプ
		setobj.m_CollisionStartup = read.ReadInt32();
		
		// Shape data is 6 floats for a box, 4 for a sphere, and 5 floats plus an int32 for a
		// capsule. Any other collision value reads no shape data before the group count.
		switch(setobj.m_Collision)
		{
			// ボックス
 			case (int)SetObjCollider.emCollisionType.TYPE_BOX:
				_LoadBoxCollider(read, data);
				break;
			// スフィア
 			case (int)SetObjCollider.emCollisionType.TYPE_SPHERE:
				_LoadSphereCollider(read, data);
				break;
			// カプセル
 			case (int)SetObjCollider.emCollisionType.TYPE_CAPSUL:
				_LoadCapsuleCollider(read, data);
				break;
		}
		
		// m_GroupIDIndex is sized to the same count as the list.
		setobj.m_GroupNum = read.ReadInt32();
		setobj.m_GroupIDIndex = new int[setobj.m_GroupNum];
		setobj.m_GroupIDList = new string[setobj.m_GroupNum];
		// グループ数分読み込み
		for(int i=0; i<setobj.m_GroupNum; ++i)
		{
			setobj.m_GroupIDList[i] = read.ReadString();
		}
		return true;
	}
	
	// ボックスコライダー
	private bool _LoadBoxCollider(BinaryReader read, GameObject data)
	{
		BoxCollider collider = data.AddComponent<BoxCollider>();
		// Every loaded collider is a trigger, whatever the file says.
		collider.isTrigger = true;
		
		Vector3 center = new Vector3();
		center.x = read.ReadSingle();
		center.y = read.ReadSingle();
		center.z = read.ReadSingle();
		collider.center = center;
		
		Vector3 size = new Vector3();
		size.x = read.ReadSingle();
		size.y = read.ReadSingle();
		size.z = read.ReadSingle();
		collider.size = size;
		
		return true;
	}

	// スフィアコライダー
	private bool _LoadSphereCollider(BinaryReader read, GameObject data)
	{
		SphereCollider collider = data.AddComponent<SphereCollider>();
		collider.isTrigger = true;
		
		Vector3 center = new Vector3();
		center.x = read.ReadSingle();
		center.y = read.ReadSingle();
		center.z = read.ReadSingle();
		collider.center = center;
		
		collider.radius = read.ReadSingle();
		
		return true;
	}

	// カプセルコライダー
	private bool _LoadCapsuleCollider(BinaryReader read, GameObject data)
	{
		CapsuleCollider collider = data.AddComponent<CapsuleCollider>();
		collider.isTrigger = true;
		
		Vector3 center = new Vector3();
		center.x = read.ReadSingle();
		center.y = read.ReadSingle();
		center.z = read.ReadSingle();
		collider.center = center;
		
		collider.radius = read.ReadSingle();
		collider.height = read.ReadSingle();
		// direction is stored as an int32, unlike the float fields before it.
		collider.direction = read.ReadInt32();
		
		return true;
	}
	
	// プレハブデータ
	// プレハブ情報(OBJ、ENEMYから呼ばれる)
	private bool _LoadPrefabData(BinaryReader read, SetObject setobj)
	{
		// オブジェクト名
		setobj.m_Object.name = read.ReadString();
		
		// 座標
		Vector3 position = new Vector3();
		// Same 23-float layout and override order as the record transform, but applied to
		// setobj.m_Object rather than the record's own GameObject.
		position.x = read.ReadSingle();
		position.y = read.ReadSingle();
		position.z = read.ReadSingle();
		setobj.m_Object.transform.position = position;
		
		// ローカル座標
		Vector3 localPosition = new Vector3();
		localPosition.x = read.ReadSingle();
		localPosition.y = read.ReadSingle();
		localPosition.z = read.ReadSingle();
		setobj.m_Object.transform.localPosition = localPosition;
		
		// オイラー角
		Vector3 eulerAngles = new Vector3();
		eulerAngles.x = read.ReadSingle();
		eulerAngles.y = read.ReadSingle();
		eulerAngles.z = read.ReadSingle();
		setobj.m_Object.transform.eulerAngles = eulerAngles;
		
		// ローカルオイラー角
		Vector3 localEulerAngles = new Vector3();
		localEulerAngles.x = read.ReadSingle();
		localEulerAngles.y = read.ReadSingle();
		localEulerAngles.z = read.ReadSingle();
		setobj.m_Object.transform.localEulerAngles = localEulerAngles;
		
		// クォータニオン
		Quaternion rotation = new Quaternion();
		rotation.x = read.ReadSingle();
		rotation.y = read.ReadSingle();
		rotation.z = read.ReadSingle();
		rotation.w = read.ReadSingle();
		setobj.m_Object.transform.rotation = rotation;
		
		// ローカルクォータニオン
		Quaternion localRotation = new Quaternion();
		localRotation.x = read.ReadSingle();
		localRotation.y = read.ReadSingle();
		localRotation.z = read.ReadSingle();
		localRotation.w = read.ReadSingle();
		setobj.m_Object.transform.localRotation = localRotation;
		
		// ローカルスケール
		Vector3 localScale = new Vector3();
		localScale.x = read.ReadSingle();
		localScale.y = read.ReadSingle();
		localScale.z = read.ReadSingle();
		setobj.m_Object.transform.localScale = localScale;
		
		return true;
	}
	
	// バッファへの読み込み
	private bool _LoadBuffBinary(string filename, LoadBuff buff)
	{
		// ファイルオープン
		BinaryReader read = new BinaryReader(File.Open(filename, FileMode.Open, FileAccess.Read));

		// セーブバージョン読み込み
		buff.save_version = read.ReadInt32();
		// Set before any gated read so every buffer reader sees the file's version.
		save_version = buff.save_version;

		if(buff.save_version != SetSystemMgr.save_version)
		{
		}

		// リーダー設定読み込み
		buff.Leader_SetLabel = read.ReadString();
		buff.Leader_Comment = read.ReadString();
		if(save_version >= 201)
		{
			// The leader ID is read only to advance the stream; the buffer keeps no field for it.
			read.ReadInt64();		// リーダーID
		}
		buff.Leader_name = read.ReadString();

		buff.m_setNum = read.ReadInt32();			// セット数読み込み	
		buff.m_setObjNum = read.ReadInt32();			// オブジェ数読み込み	
		buff.m_setEneNum = read.ReadInt32();			// 敵数読み込み	

		buff.m_prefabNum = read.ReadInt32();			// プレハブ数読み込み	
		buff.prefab_names = new string[buff.m_prefabNum];
		for(int p=0; p<buff.m_prefabNum; ++p)
		{
			string prefab = read.ReadString();
			Debug.Log(prefab);
			buff.prefab_names[p] = prefab;				// プレハブ名
		}
		buff.check_sum = read.ReadInt32();			// チェックサム読み込み	

		if(buff.check_sum == 0)
		{
		}
		
		// A new list per load, filled in file order by _LoadBuffGameObject.
		buff.game_object = new List<LoadBuff.LBuffObject>();
		
		// オブジェクト
		bool ret = _LoadBuffGameObject(read, buff, buff.m_setNum);
			
		// ファイルクローズ
		read.Close();
		read = null;
		
		Debug.Log("バッファへの読み込み完了");

		return ret;
	}
	
	// バッファへのゲームオブジェクト読み込み
	private bool _LoadBuffGameObject(BinaryReader read, LoadBuff buff, int setNum)
	{
		int obj_count = 0;
		// ストリームが空になるまで
		while(read.PeekChar() != -1)
		{
			// The entry is added to the list before its fields are read.
			LoadBuff.LBuffObject data = new LoadBuff.LBuffObject();
			buff.game_object.Add(data);
			
			//------
			// オブジェクトタイプ
			data.object_type = read.ReadInt32();

			// オブジェクト名
			data.obj_name = read.ReadString();
			// 親オブジェクト名
			data.parent_name = read.ReadString();

			// 座標
			Vector3 position = new Vector3();
			position.x = read.ReadSingle();
			position.y = read.ReadSingle();
			position.z = read.ReadSingle();
			data.position = position;
			
			// ローカル座標
			Vector3 localPosition = new Vector3();
			localPosition.x = read.ReadSingle();
			localPosition.y = read.ReadSingle();
			localPosition.z = read.ReadSingle();
			data.localPosition = localPosition;
			
			// オイラー角
			Vector3 eulerAngles = new Vector3();
			eulerAngles.x = read.ReadSingle();
			eulerAngles.y = read.ReadSingle();
			eulerAngles.z = read.ReadSingle();
			data.eulerAngles = eulerAngles;
			
			// ローカルオイラー角
			Vector3 localEulerAngles = new Vector3();
			localEulerAngles.x = read.ReadSingle();
			localEulerAngles.y = read.ReadSingle();
			localEulerAngles.z = read.ReadSingle();
			data.localEulerAngles = localEulerAngles;
			
			// クォータニオン
			Quaternion rotation = new Quaternion();
			rotation.x = read.ReadSingle();
			rotation.y = read.ReadSingle();
			rotation.z = read.ReadSingle();
			rotation.w = read.ReadSingle();
			data.rotation = rotation;
			
			// ローカルクォータニオン
			Quaternion localRotation = new Quaternion();
			localRotation.x = read.ReadSingle();
			localRotation.y = read.ReadSingle();
			localRotation.z = read.ReadSingle();
			localRotation.w = read.ReadSingle();
			data.localRotation = localRotation;
			
			// ローカルスケール
			Vector3 localScale = new Vector3();
			localScale.x = read.ReadSingle();
			localScale.y = read.ReadSingle();
			localScale.z = read.ReadSingle();
			data.localScale = localScale;
			
			//----------------------

			switch(data.object_type)
			{
				// As in the direct reader, only set records carry further bytes.
				case (int)SetDef.GameObjectType.OBJTYPE_OBJECT:		// 通常オブジェ
					break;
				case (int)SetDef.GameObjectType.OBJTYPE_SET:
					// セットオブジェ
					if(_LoadBuffSetObject(read, data) == false)
					{
					}
					break;					
			}
			obj_count++;
		}

		return true;
	}

	// バッファへのセットオブジェ読み込み
	private bool _LoadBuffSetObject(BinaryReader read, LoadBuff.LBuffObject data)
	{
		LoadBuff.LBuffObject.LBuffSet buff_set;
		buff_set = new LoadBuff.LBuffObject.LBuffSet();
		data.setobject = buff_set;
		
		// Same gates and read order as _LoadSetObject, so both readers stay aligned on the same
		// file.
		if(save_version >= 200)
		{
			buff_set.m_Deptype = read.ReadInt32();
		}
		buff_set.type = read.ReadInt32();
		if(save_version >= 110)
		{
			buff_set.m_TypeID = read.ReadInt32();			// 独自オブジェクトタイプ
		}

		//-------------------------
		// ワークパラメータ
		
		buff_set.m_SetID = 0;			// セットＩＤ
		buff_set.m_SetIDLow = 0;			// セットＩＤ
		buff_set.m_SetIDHigh = 0;			// セットＩＤ

		if(save_version == 200)
		{
			buff_set.m_SetID = read.ReadInt32();		// セットＩＤ
		}
		
		if(save_version == 201)
		{
			buff_set.m_SetID = read.ReadInt64();		// セットＩＤ
		}
		
		if(save_version >= 202)
		{
			buff_set.m_SetIDLow = read.ReadInt32();			// セットＩＤ
			buff_set.m_SetIDHigh = read.ReadInt32();			// セットＩＤ
		}
		
		// 値が入っていない
		if(buff_set.m_SetIDLow == 0)
		{
			// Generated halves are stored in the buffer; _BuffToSetObject copies them only for
			// version 202 and later.
			buff_set.m_SetIDLow = SetSystemMgr.GenerateSetIDLow();			// セットＩＤ
		}
		
		// 値が入っていない
		if(buff_set.m_SetIDHigh == 0)
		{
			buff_set.m_SetIDHigh = SetSystemMgr.GenerateSetIDHigh();			// セットＩＤ
		}
		
		buff_set.m_GroupID = read.ReadString();			// グループＩＤ
		
		buff_set.m_WorkInt1 = read.ReadInt32();			// 汎用変数
		buff_set.m_WorkInt2 = read.ReadInt32();
		buff_set.m_WorkInt3 = read.ReadInt32();
		if(save_version >= 200)
		{
			buff_set.m_WorkInt4 = read.ReadInt32();
			buff_set.m_WorkInt5 = read.ReadInt32();
			buff_set.m_WorkInt6 = read.ReadInt32();
		}
		
		buff_set.m_WorkFloat1 = read.ReadSingle();		// 汎用変数
		buff_set.m_WorkFloat2 = read.ReadSingle();		
		buff_set.m_WorkFloat3 = read.ReadSingle();		
		if(save_version >= 200)
		{
			buff_set.m_WorkFloat4 = read.ReadSingle();		
			buff_set.m_WorkFloat5 = read.ReadSingle();		
			buff_set.m_WorkFloat6 = read.ReadSingle();		
		}
		
		if(save_version >= 110)
		{
			buff_set.m_WorkString1 = read.ReadString();		// 汎用文字
			buff_set.m_WorkString2 = read.ReadString();		
			buff_set.m_WorkString3 = read.ReadString();		
		}
		
		if(save_version >= 201)
		{
			buff_set.m_RefSetID1 = read.ReadInt64();			// 参照セットＩＤ
			buff_set.m_RefSetID2 = read.ReadInt64();			// 参照セットＩＤ
			buff_set.m_RefSetID3 = read.ReadInt64();			// 参照セットＩＤ
		}
		
		if(save_version >= 200)
		{
			buff_set.m_PrefabPath = read.ReadString();		// プレハブパス
		}
		
		//-------------------------
		// セット情報

		// オブジェクトの種類 
		if(buff_set.type == (int)SetDef.SetObjectType.SETOBJ_GROUP)
		{
			// コメント
			buff_set.m_Comment = read.ReadString();

			// パニック確認のタイミング
			buff_set.m_Stay = read.ReadBoolean();

			// Group data here matches _LoadSetObjGroup: comment, m_Stay, then for 110 and later a
			// group type with INFPOP data only.
			if(save_version >= 110)
			{
				buff_set.m_GroupType = read.ReadInt32();	// グループタイプ
				switch(buff_set.m_GroupType)
				{
					// インスタント
					case (int)SetObjGroup.emGroupType.GTYPE_INSTANT:
						break;
					// アペンド
					case (int)SetObjGroup.emGroupType.GTYPE_APPEND:
						break;
					// インファイトポップ
					case (int)SetObjGroup.emGroupType.GTYPE_INFPOP:
						// Writes through data.setobject, which was assigned at the top of
						// _LoadBuffSetObject.
						_LoadBuffInfPop(read, data);
						break;
					// 入れ替わりポップ
					case (int)SetObjGroup.emGroupType.GTYPE_UPDOWNPOP:
						break;
					// 巡回ポップ
					case (int)SetObjGroup.emGroupType.GTYPE_JUNKPOP:
						break;
				}
			}
			else
			{
			}
		}
		// コライダパラメータ  
		else if(buff_set.type == (int)SetDef.SetObjectType.SETOBJ_COLLIDER)
		{
			// コリジョンタイプ 
			buff_set.m_Collision = read.ReadInt32();
			// 開始時コリジョンタイプ 
			buff_set.m_CollisionStartup = read.ReadInt32();
		
			switch(buff_set.m_Collision)
			{
				// ボックス
	 			case (int)SetObjCollider.emCollisionType.TYPE_BOX:
					_LoadBuffBoxCollider(read, data);
					break;
				// スフィア
 				case (int)SetObjCollider.emCollisionType.TYPE_SPHERE:
					_LoadBuffSphereCollider(read, data);
					break;
				// カプセル
 				case (int)SetObjCollider.emCollisionType.TYPE_CAPSUL:
					_LoadBuffCapsuleCollider(read, data);
					break;
			}
			
			// グループ数 
			buff_set.m_GroupNum = read.ReadInt32();
			// A negative count gives an empty array, and the loop below then runs zero times.
			buff_set.m_GroupIDList = new string[buff_set.m_GroupNum < 0 ? 0 : buff_set.m_GroupNum];
			// グループ数分読み込み
			for(int i=0; i<buff_set.m_GroupNum; ++i)
			{
				// グループID 
				buff_set.m_GroupIDList[i] = read.ReadString();
			}
		}
		// 上記以外はオブジェクト
		else
		{
			//-------------------------
			// オブジェクト情報

			// オブジェクト番号
			buff_set.m_ObjectNo = read.ReadInt32();

			// オブジェクト名
			buff_set.name = read.ReadString();
			
			// 座標
			Vector3 position = new Vector3();
			// Every type other than group or collider, enemy included, is read as object number,
			// name and the 23-float transform. These are the same bytes that _LoadSetObjObject and
			// _LoadPrefabData consume.
			position.x = read.ReadSingle();
			position.y = read.ReadSingle();
			position.z = read.ReadSingle();
			buff_set.position = position;
			
			// ローカル座標
			Vector3 localPosition = new Vector3();
			localPosition.x = read.ReadSingle();
			localPosition.y = read.ReadSingle();
			localPosition.z = read.ReadSingle();
			buff_set.localPosition = localPosition;
			
			// オイラー角
			Vector3 eulerAngles = new Vector3();
			eulerAngles.x = read.ReadSingle();
			eulerAngles.y = read.ReadSingle();
			eulerAngles.z = read.ReadSingle();
			buff_set.eulerAngles = eulerAngles;
			
			// ローカルオイラー角
			Vector3 localEulerAngles = new Vector3();
			localEulerAngles.x = read.ReadSingle();
			localEulerAngles.y = read.ReadSingle();
			localEulerAngles.z = read.ReadSingle();
			buff_set.localEulerAngles = localEulerAngles;
			
			// クォータニオン
			Quaternion rotation = new Quaternion();
			rotation.x = read.ReadSingle();
			rotation.y = read.ReadSingle();
			rotation.z = read.ReadSingle();
			rotation.w = read.ReadSingle();
			buff_set.rotation = rotation;
			
			// ローカルクォータニオン
			Quaternion localRotation = new Quaternion();
			localRotation.x = read.ReadSingle();
			localRotation.y = read.ReadSingle();
			localRotation.z = read.ReadSingle();
			localRotation.w = read.ReadSingle();
			buff_set.localRotation = localRotation;
			
			// ローカルスケール
			Vector3 localScale = new Vector3();
			localScale.x = read.ReadSingle();
			localScale.y = read.ReadSingle();
			localScale.z = read.ReadSingle();
			buff_set.localScale = localScale;
		}		
		return true;
	}
	
	// バッファへのインフポップ読み込み
	private bool _LoadBuffInfPop(BinaryReader read, LoadBuff.LBuffObject data)
	{
		// 再帰ポップ
		data.setobject.m_popregmax = read.ReadInt32();			// リポップスポットの最大
		data.setobject.m_poptrg = read.ReadInt32();				// リポップさせるアイテムの(X)人倒したら(ぽっぽ条件が(1:通常)以外で変化)
		data.setobject.m_popmax = read.ReadInt32();				// リポップする回数
		data.setobject.m_popendtype = read.ReadInt32();			// 終了タイプ
		data.setobject.m_popendcount = read.ReadInt32();			// 終了タイプアイテム
		
		if(save_version >= 203)
		{
			data.setobject.m_popendsecond = read.ReadSingle();		// 終了時間（秒）
			data.setobject.m_popendtrgtype = read.ReadInt32();		// 終了用トリガータイプ
			data.setobject.m_popendlvsetidnum = read.ReadInt32();	// 終了トリガー登録数
			// Arrays sized by the count just read, then filled with interleaved low/high pairs as
			// in _LoadSetObjGroupInfpop.
			data.setobject.m_popendlvsetidlow = new int[data.setobject.m_popendlvsetidnum];
			data.setobject.m_popendlvsetidhigh = new int[data.setobject.m_popendlvsetidnum];
			for(int i=0; i<data.setobject.m_popendlvsetidnum; ++i)
			{
				data.setobject.m_popendlvsetidlow[i] = read.ReadInt32();		// 終了トリガーToggleObj(※)
				data.setobject.m_popendlvsetidhigh[i] = read.ReadInt32();		// 終了トリガーToggleObj(※)
			}
		}
		else
		{
			// The buffer keeps the pre-203 label as one string; _BuffToSetObjInfpop wraps it in an
			// array.
			data.setobject.m_popendlabel = read.ReadString();		// 終了トリガーToggleObj
		}
		
		return true;
	}

	// バッファへのボックスコライダー読み込み
	private bool _LoadBuffBoxCollider(BinaryReader read, LoadBuff.LBuffObject data)
	{
		// Box shape: center then size, three floats each.
		Vector3 center = new Vector3();
		center.x = read.ReadSingle();
		center.y = read.ReadSingle();
		center.z = read.ReadSingle();
		data.setobject.center = center;
		
		Vector3 size = new Vector3();
		size.x = read.ReadSingle();
		size.y = read.ReadSingle();
		size.z = read.ReadSingle();
		data.setobject.size = size;
		
		return true;
	}

	// バッファへのスフィアコライダー読み込み
	private bool _LoadBuffSphereCollider(BinaryReader read, LoadBuff.LBuffObject data)
	{
		Vector3 center = new Vector3();
		center.x = read.ReadSingle();
		center.y = read.ReadSingle();
		center.z = read.ReadSingle();
		data.setobject.center = center;
		
		data.setobject.radius = read.ReadSingle();
		
		return true;
	}
	
	// バッファへのカプセルコライダー読み込み
	private bool _LoadBuffCapsuleCollider(BinaryReader read, LoadBuff.LBuffObject data)
	{
		Vector3 center = new Vector3();
		center.x = read.ReadSingle();
		center.y = read.ReadSingle();
		center.z = read.ReadSingle();
		data.setobject.center = center;
		
		data.setobject.radius = read.ReadSingle();
		data.setobject.height = read.ReadSingle();
		data.setobject.direction = read.ReadInt32();
		
		return true;
	}
	
	//---------------------------------
	// バッファからオブジェクトに読み込み
	private bool _BuffToObject(LoadBuff buff, Object obj)
	{		
		GameObject game_object = obj as GameObject;
		// Restores the reader's version so the apply step copies only fields that existed in the
		// file.
		save_version = buff.save_version;

		// セットセッティング読み込み
		SetSystemLeader sys_leader = game_object.GetComponent<SetSystemLeader>();
		// Only label, comment and name are applied; unlike _LoadBinary, the leader's ID, version
		// and file path are left as they are.
		sys_leader.m_SetLabel    = buff.Leader_SetLabel;
		sys_leader.m_Comment	= buff.Leader_Comment;
		
		// リーダー名読み込み
		game_object.name = buff.Leader_name;

		List<string> prefab_name = new List<string>();
		for(int p=0; p<buff.m_prefabNum; ++p)
		{
			prefab_name.Add(buff.prefab_names[p]);			// プレハブ名
		}
		
		// オブジェクト
		bool ret = _BuffToGameObject(buff, game_object, buff.m_setNum);
		
		return ret;
	}

	// バッファからゲームオブジェクト読み込み
	private bool _BuffToGameObject(LoadBuff buff, GameObject obj, int setNum)
	{
		// Creates objects in buffer order; the parent lookup below can only find objects created
		// earlier in this loop.
		for(int p=0; p<buff.game_object.Count; ++p)
		{
			LoadBuff.LBuffObject data = buff.game_object[p];
			
			//------
			// ゲームオブジェクト作成
			GameObject game_object = new GameObject();
			
			// オブジェクト名
			game_object.name = data.obj_name;
			// 親オブジェクト名
			string parent_name = data.parent_name;
			
			// Same parenting rule as _LoadGameObject: a named child under the leader first, then
			// the leader itself by name, otherwise the scene root.
			Transform t = Util.FindChild(obj.transform, parent_name);
			if(t != null)
			{
				game_object.transform.parent = t;
			}
			else
			{
				if(obj.name.CompareTo(parent_name) == 0)
				{
					game_object.transform.parent = obj.transform;
				}
			}
			
			// 座標
			game_object.transform.position = data.position;
			
			// ローカル座標
			game_object.transform.localPosition = data.localPosition;
			
			// オイラー角
			game_object.transform.eulerAngles = data.eulerAngles;
			
			// ローカルオイラー角
			game_object.transform.localEulerAngles = data.localEulerAngles;
			
			// クォータニオン
			game_object.transform.rotation = data.rotation;
			
			// ローカルクォータニオン
			game_object.transform.localRotation = data.localRotation;

			// ローカルスケール
			game_object.transform.localScale = data.localScale;
			
			//----------------------

			switch(data.object_type)
			{
				// Only set entries carry a setobject to apply.
				case (int)SetDef.GameObjectType.OBJTYPE_OBJECT:		// 通常オブジェ
					break;
				case (int)SetDef.GameObjectType.OBJTYPE_SET:
					// セットオブジェ
					_BuffToSetObject(data, game_object);
					break;					
			}
		}

		return true;
	}
	
	// バッファからセットオブジェ読み込み
	private bool _BuffToSetObject(LoadBuff.LBuffObject buff, GameObject data)
	{
		LoadBuff.LBuffObject.LBuffSet buff_set;
		
		//------
		buff_set = buff.setobject;

		// オブジェクトタイプで分岐
		int type = buff_set.type;
		SetObject setobj = null;
		switch(type)
		{
			// 通常オブジェクトタイプ
			// オブジェクトタイプ通常 
			case (int)SetDef.SetObjectType.SETOBJ_OBJ:
				SetObjObject setobj_object = data.AddComponent<SetObjObject>();
				setobj_object.m_Type = (int)SetDef.SetObjectType.SETOBJ_OBJ;
				setobj = setobj_object;
				break;
			// 敵
			case (int)SetDef.SetObjectType.SETOBJ_ENEMY:
				SetObjEnemy setobj_enemy = data.AddComponent<SetObjEnemy>();
				setobj_enemy.m_Type = (int)SetDef.SetObjectType.SETOBJ_ENEMY;
				setobj = setobj_enemy;
				break;
			// グループ
			case (int)SetDef.SetObjectType.SETOBJ_GROUP:
				SetObjGroup setobj_group = data.AddComponent<SetObjGroup>();
				setobj_group.m_Type = (int)SetDef.SetObjectType.SETOBJ_GROUP;				
				setobj = setobj_group;
				break;
			// コライダー
			case (int)SetDef.SetObjectType.SETOBJ_COLLIDER:
				SetObjCollider setobj_collider = data.AddComponent<SetObjCollider>();
				setobj_collider.m_Type = (int)SetDef.SetObjectType.SETOBJ_COLLIDER;
				setobj = setobj_collider;
				break;
		}
		
		// These gates match the reader's, so fields never read from older files are not copied
		// over the component's own values.
		if(save_version >= 200)
		{
			setobj.m_Deptype = buff_set.m_Deptype; 
		}
		if(save_version >= 110)
		{
			setobj.TypeID = buff_set.m_TypeID;			// 独自オブジェクトタイプ
		}

		//-------------------------
		// ワークパラメータ
		
        if(save_version >= 200 && save_version <= 201)
        {
			// Version 200 and 201 files carry a single SetID; halves generated while buffering are
			// not applied for them.
			setobj.SetID = buff_set.m_SetID;		// セットＩＤ
		}
		
		if(save_version >= 202)
		{
			// From 202, the halves, including any generated when zero, are applied.
			setobj.m_SetIDLow = buff_set.m_SetIDLow;			// セットＩＤ
			setobj.m_SetIDHigh = buff_set.m_SetIDHigh;			// セットＩＤ
		}
		
		setobj.m_GroupID = buff_set.m_GroupID; 			// グループＩＤ
		
		setobj.m_WorkInt1 = buff_set.m_WorkInt1; 			// 汎用変数
		setobj.m_WorkInt2 = buff_set.m_WorkInt2;
		setobj.m_WorkInt3 = buff_set.m_WorkInt3;
		if(save_version >= 200)
		{
			setobj.m_WorkInt4 = buff_set.m_WorkInt4;
			setobj.m_WorkInt5 = buff_set.m_WorkInt5;
			setobj.m_WorkInt6 = buff_set.m_WorkInt6;
		}
		
		setobj.m_WorkFloat1 = buff_set.m_WorkFloat1; 			// 汎用変数
		setobj.m_WorkFloat2 = buff_set.m_WorkFloat2; 		
		setobj.m_WorkFloat3 = buff_set.m_WorkFloat3; 		
		if(save_version >= 200)
		{
			setobj.m_WorkFloat4 = buff_set.m_WorkFloat4; 		
			setobj.m_WorkFloat5 = buff_set.m_WorkFloat5; 		
			setobj.m_WorkFloat6 = buff_set.m_WorkFloat6; 		
		}
		
		if(save_version >= 110)
		{
			setobj.m_WorkString1 = buff_set.m_WorkString1; 		// 汎用文字
			setobj.m_WorkString2 = buff_set.m_WorkString2; 		
			setobj.m_WorkString3 = buff_set.m_WorkString3; 		
		}
		
		if(save_version >= 201)
		{
			// Narrowed to int here, keeping the low 32 bits as in _LoadSetObject.
			setobj.m_RefSetID1Low = (int)buff_set.m_RefSetID1; 			// 参照セットＩＤ
			setobj.m_RefSetID2Low = (int)buff_set.m_RefSetID2; 			// 参照セットＩＤ
			setobj.m_RefSetID3Low = (int)buff_set.m_RefSetID3; 			// 参照セットＩＤ
		}
		if(save_version >= 200)
		{
			setobj.m_PrefabPath = buff_set.m_PrefabPath; 		// プレハブパス
		}

		//-------------------------
		// セット情報

		//------
		// セットオブジェタイプで分岐
		switch(type)
		{
			//---------------------------------
			// オブジェクト
			case (int)SetDef.SetObjectType.SETOBJ_OBJ:
				// Each case reads from the buffer what the matching direct reader reads from the
				// file.
				_BuffToSetObjObject(buff_set, data);
				break;
			// 敵
			case (int)SetDef.SetObjectType.SETOBJ_ENEMY:
				_BuffToSetObjEnemy(buff_set, data);
				break;
			// グループ
			// オブジェクトタイプグループ
			case (int)SetDef.SetObjectType.SETOBJ_GROUP:
				_BuffToSetObjGroup(buff_set, data);
				break;
			// コライダパラメータ  
			// オブジェクトタイプコライダー
			case (int)SetDef.SetObjectType.SETOBJ_COLLIDER:
				_BuffToSetObjCollider(buff_set, data);
				break;
		}

		return true;
	}

	// オブジェクト
	private bool _BuffToSetObjObject(LoadBuff.LBuffObject.LBuffSet buff, GameObject obj)
	{
		// 実体のクラスを取得
		SetObjObject setobj = obj.GetComponent<SetObjObject>();
		
		// オブジェクト固有のパラメータ
		// オブジェクト番号
		setobj.m_ObjectNo = buff.m_ObjectNo;
		
		// m_Object is written by _BuffToPrefab after LoadObject, the same order as the direct
		// path; no BridgeCall follows.
		setobj.LoadObject(setobj.m_ObjectNo);
		
		// プレハブが持っているデータを保存
		// プレハブデータ
		_BuffToPrefab(buff, setobj);	
	
		setobj.SetWork();

		return true;
	}

	// 敵
	private bool _BuffToSetObjEnemy(LoadBuff.LBuffObject.LBuffSet buff, GameObject obj)
	{
		// 実体のクラスを取得
		SetObjEnemy setobj = obj.GetComponent<SetObjEnemy>();
		
		// オブジェクト固有のパラメータ
		// オブジェクト番号
		setobj.m_EnemyNo = buff.m_ObjectNo;
		
		setobj.LoadObject(setobj.m_EnemyNo);
		
		// プレハブが持っているデータを保存
		// プレハブデータ
		_BuffToPrefab(buff, setobj);	
	
		setobj.SetWork();

		return true;
	}
	
	// グループ
	private bool _BuffToSetObjGroup(LoadBuff.LBuffObject.LBuffSet buff, GameObject obj)
	{
		// 実体のクラスを取得
		SetObjGroup group = obj.GetComponent<SetObjGroup>();
		
		// オブジェクト固有のパラメータ
		// コメント
		group.m_Comment = buff.m_Comment; 			

		// パニック確認のタイミング 
		group.m_Stay = buff.m_Stay; 

		if(save_version >= 110)
		{
			// グループタイプ
			group.m_GroupType = buff.m_GroupType;
			
			// グループタイプに応じた個別パラメータ
			switch(group.m_GroupType)
			{
				// インスタント
				case (int)SetObjGroup.emGroupType.GTYPE_INSTANT:
					break;
				// アペンド
				case (int)SetObjGroup.emGroupType.GTYPE_APPEND:
					break;
				// インファイトポップ
				case (int)SetObjGroup.emGroupType.GTYPE_INFPOP:
					// Only INFPOP carries extra buffer fields.
					_BuffToSetObjInfpop(buff, group);
					break;
				// 入れ替わりポップ
				case (int)SetObjGroup.emGroupType.GTYPE_UPDOWNPOP:
					break;
				// 巡回ポップ
				case (int)SetObjGroup.emGroupType.GTYPE_JUNKPOP:
					break;
			}
		}
		else
		{
		}
		return true;
	}

	// バッファからセットオブジェインフポップ
	private bool _BuffToSetObjInfpop(LoadBuff.LBuffObject.LBuffSet buff, SetObjGroup group)
	{
		// 再帰ポップ
		group.m_popregmax = buff.m_popregmax;			// リポップスポットの最大
		group.m_poptrg = buff.m_poptrg;				// リポップさせるアイテムの(X)人倒したら(ぽっぽ条件が(1:通常)以外で変化)
		group.m_popmax = buff.m_popmax;				// リポップする回数
		group.m_popendtype = buff.m_popendtype;			// 終了タイプ
		group.m_popendcount = buff.m_popendcount;		// 終了タイプアイテム
		
		// Copied regardless of version. For pre-203 buffers these fields are still 0, so both
		// arrays come out empty.
		group.m_popendsecond = buff.m_popendsecond;		// 終了時間（秒）
		group.m_popendtrgtype = buff.m_popendtrgtype;	// 終了用トリガータイプ
		group.m_popendlvsetidnum = buff.m_popendlvsetidnum;			// 終了トリガー登録数
		group.m_popendlvsetidlow = new int[group.m_popendlvsetidnum];
		group.m_popendlvsetidhigh = new int[group.m_popendlvsetidnum];

		for(int i=0; i<group.m_popendlvsetidnum; ++i)
		{
			group.m_popendlvsetidlow[i] = buff.m_popendlvsetidlow[i];		// 終了トリガーToggleObj(※)
			group.m_popendlvsetidhigh[i] = buff.m_popendlvsetidhigh[i];		// 終了トリガーToggleObj(※)
		}
		
		// Up to 202 the single label is wrapped in a one-element array; from 203 m_popendlabel is
		// left untouched.
		if(save_version <= 202)
		{
			group.m_popendlabel = new string[1];
			group.m_popendlabel[0] =  buff.m_popendlabel;		// 終了トリガーToggleObj
		}
		
		return true;
	}

	// コライダー
	private bool _BuffToSetObjCollider(LoadBuff.LBuffObject.LBuffSet buff, GameObject obj)
	{
		// 実体のクラスを取得
		SetObjCollider setobj = obj.GetComponent<SetObjCollider>();
		
		// オブジェクト固有のパラメータ
		// コリジョンタイプ
		setobj.m_Collision = buff.m_Collision;
		// 開始時コリジョンタイプ
		setobj.m_CollisionStartup = buff.m_CollisionStartup;
		
		switch(setobj.m_Collision)
		{
			// ボックス
 			case (int)SetObjCollider.emCollisionType.TYPE_BOX:
				_BuffToSetBoxCollider(buff, obj);
				break;
			// スフィア
 			case (int)SetObjCollider.emCollisionType.TYPE_SPHERE:
				_BuffToSetSphereCollider(buff, obj);
				break;
			// カプセル
 			case (int)SetObjCollider.emCollisionType.TYPE_CAPSUL:
				_BuffToSetCapsuleCollider(buff, obj);
				break;
		}
		
		// The list is rebuilt at the buffered count and copied element by element.
		setobj.m_GroupNum = buff.m_GroupNum;
		setobj.m_GroupIDList = new string[setobj.m_GroupNum];
		// グループ数分読み込み
		for(int i=0; i<setobj.m_GroupNum; ++i)
		{
			// グループID 
			setobj.m_GroupIDList[i] = buff.m_GroupIDList[i];
		}
		
		return true;
	}
	
	// ボックスコライダー
	private bool _BuffToSetBoxCollider(LoadBuff.LBuffObject.LBuffSet buff, GameObject obj)
	{
		// Buffer colliders are triggers too, as in _LoadBoxCollider.
		BoxCollider collider = obj.AddComponent<BoxCollider>();
		collider.isTrigger = true;
		
		collider.center = buff.center;
		collider.size = buff.size;
		
		return true;
	}

	// スフィアコライダー
	private bool _BuffToSetSphereCollider(LoadBuff.LBuffObject.LBuffSet buff, GameObject obj)
	{
		SphereCollider collider = obj.AddComponent<SphereCollider>();
		collider.isTrigger = true;
		
		collider.center = buff.center;
		collider.radius = buff.radius;
		
		return true;
	}

	// カプセルコライダー
	private bool _BuffToSetCapsuleCollider(LoadBuff.LBuffObject.LBuffSet buff, GameObject obj)
	{
		CapsuleCollider collider = obj.AddComponent<CapsuleCollider>();
		collider.isTrigger = true;
		
		collider.center = buff.center;
		collider.radius = buff.radius;
		collider.height = buff.height;
		collider.direction = buff.direction;
		
		return true;
	}
	
	// プレハブから情報を引く
	private bool _BuffToPrefab(LoadBuff.LBuffObject.LBuffSet buff, SetObject setobj)
	{
		// オブジェクト名
		setobj.m_Object.name = buff.name;
		
		// 座標
		setobj.m_Object.transform.position = buff.position;
		
		// ローカル座標
		setobj.m_Object.transform.localPosition = buff.localPosition;
		
		// オイラー角
		setobj.m_Object.transform.eulerAngles = buff.eulerAngles;
		
		// ローカルオイラー角
		setobj.m_Object.transform.localEulerAngles = buff.localEulerAngles;
		
		// クォータニオン
		setobj.m_Object.transform.rotation = buff.rotation;
		
		// ローカルクォータニオン
		setobj.m_Object.transform.localRotation = buff.localRotation;
		
		// ローカルスケール
		setobj.m_Object.transform.localScale = buff.localScale;
		
		// The transform writes above follow the same order as _LoadPrefabData, so the buffered
		// localPosition, localRotation and localScale are what remain on m_Object.
		return true;
	}
}
