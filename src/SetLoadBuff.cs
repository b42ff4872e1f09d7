/*
 * Reads a binary set file into plain in-memory records. LoadBuffBinary reads a header (version,
 * labels, counts, prefab name table, checksum), then _LoadBuffGameObject reads one transform
 * record per object until the stream ends. Records of the set-object type get a nested LBuffSet,
 * filled by _LoadBuffSetObject, which branches on the set type into group, collision or prefab
 * readers. Every reader checks save_version, so that field must be read first, and the read order
 * here is the file layout. Nothing is placed in the scene; the fields and list are only filled.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the header values and object list of one loaded file. An instance can be reused, because
/// LoadBuffBinary reassigns every header field and replaces game_object.
/// </summary>
public class SetLoadBuff {
	/// <summary>
	/// Format version, taken from the first four bytes of the file. It drives every version branch
	/// below: for example, 200 adds work ints and floats 4-6, and 201 adds the 64-bit reference
	/// IDs.
	/// </summary>
	public int save_version;
	public string Leader_SetLabel;
	public string Leader_Comment;
	public string Leader_name;
	public int m_setNum;
	public int m_setObjNum;
	public int m_setEneNum;
	public int m_prefabNum;
	public string[] prefab_names;
	public int check_sum;							// データチェック用

	// game object
	public List<LBuffObject> 	game_object;

	public SetLoadBuff() {
	}

	//
	//	データ読み込み
	//
	public bool LoadBuffBinary(string filename) {
       // Opens the file read-only. File.Open with FileMode.Open throws if the file is missing, so
       // a missing file shows up as an exception, not as a false return.
       BinaryReader read   = new BinaryReader(File.Open(filename,FileMode.Open,FileAccess.Read));

		// セーブ・読み込みバージョンチェック
		save_version		= read.ReadInt32();
		if( save_version != SetSystemMgr.save_version ) {
		}

		// BinaryReader.ReadString reads a length-prefixed string, UTF-8 by default here, so each
		// string field in the stream has a variable size.
		Leader_SetLabel		= read.ReadString();
		Leader_Comment		= read.ReadString();
		// From version 201 an extra 8-byte value follows the comment. It is read only to move the
		// stream past it and is then discarded.
		if( save_version >= 201 ) {		// ver.201
			read.ReadInt64();
		}
		Leader_name			= read.ReadString();
		m_setNum			= read.ReadInt32();
		m_setObjNum			= read.ReadInt32();
		m_setEneNum			= read.ReadInt32();

		// Prefab name table: a count, then that many strings. A count of zero gives an empty
		// array, while a negative count makes the array allocation throw.
		m_prefabNum			= read.ReadInt32();
		prefab_names		= new string[m_prefabNum];
		for( int i = 0; i < m_prefabNum; i++ ) {
			prefab_names[i]		= read.ReadString();
		}

		// The checksum is stored in check_sum. The bytes after it are the object records.
		check_sum			= read.ReadInt32();
		if( check_sum == 0 ) {
		}

		// A new list is made on each call, so records from an earlier load are dropped.
		game_object			= new List<LBuffObject>();
		bool ret = _LoadBuffGameObject(read,m_setNum);
		
		// Closing the BinaryReader also closes the file stream under it.
		read.Close();
		read = null;

		Debug.Log("バッファへの読み込み完了");

		return ret;
	}

	//
	//	ゲームオブジェクト読み込み
	//
	bool _LoadBuffGameObject(BinaryReader read,int setNum) {
		// The loop ends when PeekChar returns -1 at the end of the stream, so the number of
		// records is set by the bytes left after the header.
		for(int i = 0;read.PeekChar() != -1;i++) {
			// The record is added to the list before its fields are read, so a read that throws
			// leaves a partly filled record in game_object.
			LBuffObject data = new LBuffObject();
			game_object.Add(data);

			// The fixed part of every record is type, name and parent name, then five Vector3s (3
			// floats each) and two quaternions (4 floats each). That makes 15 + 8 = 23 floats, or
			// 92 bytes, after the strings.
			data.object_type	= read.ReadInt32();			
			data.obj_name		= read.ReadString();			
			data.parent_name	= read.ReadString();			

			// Vector3 and Quaternion are structs, so assigning vector copies its value. Reusing
			// the same local for the next field does not change fields already stored.
			Vector3 vector;
			vector.x = read.ReadSingle();
			vector.y = read.ReadSingle();
			vector.z = read.ReadSingle();
			data.position	= vector;
			vector.x = read.ReadSingle();
			vector.y = read.ReadSingle();
			vector.z = read.ReadSingle();
			data.localPosition = vector;

			vector.x = read.ReadSingle();
			vector.y = read.ReadSingle();
			vector.z = read.ReadSingle();
			data.eulerAngles	= vector;
			vector.x = read.ReadSingle();
			vector.y = read.ReadSingle();
			vector.z = read.ReadSingle();
			data.localEulerAngles = vector;

			Quaternion quaternion;
			quaternion.x = read.ReadSingle();
			quaternion.y = read.ReadSingle();
			quaternion.z = read.ReadSingle();
			quaternion.w = read.ReadSingle();
			data.rotation		 = quaternion;
			quaternion.x = read.ReadSingle();
			quaternion.y = read.ReadSingle();
			quaternion.z = read.ReadSingle();
			quaternion.w = read.ReadSingle();
			data.localRotation = quaternion;

			vector.x = read.ReadSingle();
			vector.y = read.ReadSingle();
			vector.z = read.ReadSingle();
			data.localScale	 = vector;

			// Only set-object records carry the extra block. For any other type, the next bytes
			// are the next record's type int.
			if( data.object_type == (int)SetSystemMgr.OBJ_TYPE.SETOBJECT ) {
				if( !_LoadBuffSetObject(read,data) ) {
				}
			}
		}

		return true;
	}

	//
	//	セットオブジェクト
	//
	bool _LoadBuffSetObject(BinaryReader read,LBuffObject data) {
		// 共通データ
		data.setobject = new LBuffObject.LBuffSet();

		// m_Deptype exists only from version 200 and m_TypeID only from version 110. Older files
		// go straight to the fields after them.
		if( save_version >= 200 ) {		// ver.200
			data.setobject.m_Deptype		= read.ReadInt32();
		}
		data.setobject.type 			= read.ReadInt32();
		if( save_version >= 110 ) {		// ver.110
			data.setobject.m_TypeID			= read.ReadInt32();
		}
		// The IDs are cleared first, so a version without a given ID field leaves it at zero for
		// the checks below.
		data.setobject.m_SetID			= 0;
		data.setobject.m_SetIDLow		= 0;
		data.setobject.m_SetIDHigh		= 0;
		// Set IDs are stored differently by version. Exactly 200 stores a 32-bit m_SetID, exactly
		// 201 a 64-bit one, and 202 or later a low/high pair of ints; below 200 nothing is stored.
		if( save_version == 200 ) {		// ver.200
			data.setobject.m_SetID			= read.ReadInt32();
		}
		if( save_version == 201 ) {		// ver.201
			data.setobject.m_SetID			= read.ReadInt64();
		}
		if( save_version >= 202 ) {		// ver.202
			data.setobject.m_SetIDLow		= read.ReadInt32();
			data.setobject.m_SetIDHigh		= read.ReadInt32();
		}
		// A zero half is replaced by a value from SetSystemMgr. For example, a version 201 file
		// reads m_SetID, leaves both halves at 0, and so has both halves generated.
		if( data.setobject.m_SetIDLow == 0 ) {
			data.setobject.m_SetIDLow = SetSystemMgr.GenerateSetIDLow();
		}
		if( data.setobject.m_SetIDHigh == 0 ) {
			data.setobject.m_SetIDHigh = SetSystemMgr.GenerateSetIDHigh();
		}
		// The common work values sit between the IDs and the prefab path in the stream, so this
		// call has to stay at this point.
		_LoadBuffCommonWork(read,data);

		if( save_version >= 200 ) {		// ver.200
			data.setobject.m_PrefabPath		= read.ReadString();
		}

		// タイプ別のデータ読み込み
		if( data.setobject.type == (int)SetSystemMgr.SET_OBJTYPE.SET_GROUP ) {
			// Group records hold a comment, a stay flag and, from version 110, a group type. Only
			// INF_POP has more data; other group types end here.
			data.setobject.m_Comment			= read.ReadString();
			data.setobject.m_Stay				= read.ReadBoolean();
			if( save_version >= 110 ) {
				data.setobject.m_GroupType			= read.ReadInt32();
				switch( data.setobject.m_GroupType ) {
				case (int)SetObjGroup.GROUP_TYPE.INF_POP:
					_LoadBuffInfPop(read,data);
					break;
				}
			}
		} else if( data.setobject.type == (int)SetSystemMgr.SET_OBJTYPE.SET_COLLISION ) {
			// Collision records hold a shape and a startup mode, then the shape data, then the
			// group ID list. Box data is 24 bytes, sphere 16 and capsule 24; an unknown shape
			// reads no shape data.
			data.setobject.m_Collision			= read.ReadInt32();
			data.setobject.m_CollisionStartup	= read.ReadInt32();
			switch( data.setobject.m_Collision ) {
			case (int)SetObjCollider.emCollisionType.TYPE_BOX:
				_LoadBuffBoxCollider(read,data);
				break;
			case (int)SetObjCollider.emCollisionType.TYPE_SPHERE:
				_LoadBuffSphereCollider(read,data);
				break;
			case (int)SetObjCollider.emCollisionType.TYPE_CAPSUL:
				_LoadBuffCapsuleCollider(read,data);
				break;
			}
			data.setobject.m_GroupNum			= read.ReadInt32();
			// Math.Max stops a negative count from throwing at allocation. With a negative count
			// the loop reads nothing and the array is empty.
			data.setobject.m_GroupIDList		= new string[Math.Max(0,data.setobject.m_GroupNum)];
			for( int i = 0; i < data.setobject.m_GroupNum; i++ ) {
				data.setobject.m_GroupIDList[i]		= read.ReadString();
			}
		} else {
			// Every other type holds an object number, a name and a full 23-float prefab transform
			// block.
			data.setobject.m_ObjectNo			= read.ReadInt32();
			data.setobject.name					= read.ReadString();
			_LoadBuffPrefabData(read,data);
		}

		return true;
	}

	//
	//	共通ワーク
	//
	bool _LoadBuffCommonWork(BinaryReader read,LBuffObject data) {
		// Before version 110 this block is a string, three ints and three floats. Version 110 adds
		// three strings after the floats. Version 200 adds ints 4-6 right after ints 1-3 and
		// floats 4-6 after floats 1-3. Version 201 adds three 8-byte reference IDs at the end.
		data.setobject.m_GroupID		= read.ReadString();
		data.setobject.m_WorkInt1		= read.ReadInt32();
		data.setobject.m_WorkInt2		= read.ReadInt32();
		data.setobject.m_WorkInt3		= read.ReadInt32();
		if( save_version >= 200 ) {		// ver.200
			data.setobject.m_WorkInt4		= read.ReadInt32();
			data.setobject.m_WorkInt5		= read.ReadInt32();
			data.setobject.m_WorkInt6		= read.ReadInt32();
		}
		data.setobject.m_WorkFloat1		= read.ReadSingle();
		data.setobject.m_WorkFloat2		= read.ReadSingle();
		data.setobject.m_WorkFloat3		= read.ReadSingle();
		if( save_version >= 200 ) {		// ver.200
			data.setobject.m_WorkFloat4		= read.ReadSingle();
			data.setobject.m_WorkFloat5		= read.ReadSingle();
			data.setobject.m_WorkFloat6		= read.ReadSingle();
		}
		if( save_version >= 110 ) {
			data.setobject.m_WorkString1	= read.ReadString();
			data.setobject.m_WorkString2	= read.ReadString();
			data.setobject.m_WorkString3	= read.ReadString();
		}
		if( save_version >= 201 ) {		// ver.201
			data.setobject.m_RefSetID1		= read.ReadInt64();
			data.setobject.m_RefSetID2		= read.ReadInt64();
			data.setobject.m_RefSetID3		= read.ReadInt64();
		}

		return true;
	}

	//
	//	インフィニットポッピンググループ
	//
	bool _LoadBuffInfPop(BinaryReader read,LBuffObject data) {
		// From version 203 the end condition is a time, a trigger type and a list of set ID pairs,
		// read as low0, high0, low1, high1 and so on. Older files store one end label string
		// instead.
		data.setobject.m_popregmax			= read.ReadInt32();
		data.setobject.m_poptrg				= read.ReadInt32();
		data.setobject.m_popmax				= read.ReadInt32();
		data.setobject.m_popendtype			= read.ReadInt32();
		data.setobject.m_popendcount		= read.ReadInt32();
		if( save_version >= 203 ) {
			data.setobject.m_popendsecond		= read.ReadSingle();
			data.setobject.m_popendtrgtype		= read.ReadInt32();
			data.setobject.m_popendlvsetidnum	= read.ReadInt32();
			data.setobject.m_popendlvsetidlow	= new int[data.setobject.m_popendlvsetidnum];
			data.setobject.m_popendlvsetidhigh	= new int[data.setobject.m_popendlvsetidnum];
			for( int i = 0; i < data.setobject.m_popendlvsetidnum; i++ ) {
				data.setobject.m_popendlvsetidlow[i]	= read.ReadInt32();
				data.setobject.m_popendlvsetidhigh[i]	= read.ReadInt32();
			}
		} else {
			data.setobject.m_popendlabel		= read.ReadString();
		}

		return true;
	}

	//
	//	コリジョン(当たり判定)
	//
	bool _LoadBuffBoxCollider(BinaryReader read,LBuffObject data) {
		// The box is read as center, then size: six floats.
		Vector3 vector;

		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.center			= vector;
		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.size				= vector;

		return true;
	}

	/// <summary>
	/// The sphere is read as center, then radius: four floats.
	/// </summary>
	bool _LoadBuffSphereCollider(BinaryReader read,LBuffObject data) {
		Vector3 vector;

		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.center			= vector;
		data.setobject.radius			= read.ReadSingle();

		return true;
	}

	/// <summary>
	/// The capsule is read as center, radius and height as floats, then the direction as the
	/// closing int.
	/// </summary>
	bool _LoadBuffCapsuleCollider(BinaryReader read,LBuffObject data) {
		Vector3 vector;

		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.center			= vector;
		data.setobject.radius			= read.ReadSingle();
		data.setobject.height			= read.ReadSingle();
		data.setobject.direction		= read.ReadInt32();

		return true;
	}

	//
	//	プレハブデータ
	//
	bool _LoadBuffPrefabData(BinaryReader read,LBuffObject data) {
		// Uses the same 23-float layout as the record header, but writes into the set object's own
		// transform fields. A prefab set object therefore carries two transforms: the record's and
		// this one.
		Vector3 vector;

		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.position			= vector;
		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.localPosition	= vector;

		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.eulerAngles		= vector;
		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.localEulerAngles = vector;

		Quaternion quaternion;
		quaternion.x = read.ReadSingle();
		quaternion.y = read.ReadSingle();
		quaternion.z = read.ReadSingle();
		quaternion.w = read.ReadSingle();
		data.setobject.rotation			 = quaternion;
		quaternion.x = read.ReadSingle();
		quaternion.y = read.ReadSingle();
		quaternion.z = read.ReadSingle();
		quaternion.w = read.ReadSingle();
		data.setobject.localRotation	 = quaternion;

		vector.x = read.ReadSingle();
		vector.y = read.ReadSingle();
		vector.z = read.ReadSingle();
		data.setobject.localScale		 = vector;

		return true;
	}

	//
	//	オブジェクトデータ
	//
	public class LBuffObject {
		/// <summary>
		/// One record per object. setobject stays null unless object_type is the set-object type.
		/// </summary>
		public int		object_type;
		public string	obj_name;
		public string	parent_name;

		public Vector3		position;
		public Vector3		localPosition;
		public Vector3		eulerAngles;
		public Vector3		localEulerAngles;
		public Quaternion	rotation;
		public Quaternion	localRotation;
		public Vector3		localScale;

		public LBuffSet		setobject;

		/// <summary>
		/// Holds the fields of every set type. Only those that match type and the file's version
		/// are filled; the rest keep their default values.
		/// </summary>
		public class LBuffSet {
			public int		type;
			public int		m_Deptype;
			public int		m_TypeID;
			/// <summary>
			/// Filled only from version 200 and 201 files. Other versions leave it at 0 and rely on
			/// the low/high pair.
			/// </summary>
			public long		m_SetID;
			public int		m_SetIDLow;
			public int		m_SetIDHigh;
			public string	m_GroupID;
			public int		m_WorkInt1;
			public int		m_WorkInt2;
			public int		m_WorkInt3;
			public int		m_WorkInt4;
			public int		m_WorkInt5;
			public int		m_WorkInt6;
			public float	m_WorkFloat1;
			public float	m_WorkFloat2;
			public float	m_WorkFloat3;
			public float	m_WorkFloat4;
			public float	m_WorkFloat5;
			public float	m_WorkFloat6;
			public string	m_WorkString1;
			public string	m_WorkString2;
			public string	m_WorkString3;
			public long		m_RefSetID1;
			public long		m_RefSetID2;
			public long		m_RefSetID3;

			public string	m_PrefabPath;
			public int		m_ObjectNo;
			public string	name;

			// SetObject
			public string	m_Comment;
			public bool		m_Stay;

			// SetObjGroup
			public int		m_GroupType;
			public int		m_popregmax;
			public int		m_poptrg;
			public int		m_popmax;
			public int		m_popendtype;
			public int		m_popendcount;
			public float	m_popendsecond;
			public int		m_popendtrgtype;
			public int		m_popendlvsetidnum;
			public int[]	m_popendlvsetidlow;
			public int[]	m_popendlvsetidhigh;
			public string	m_popendlabel;

			// SetObjCollider
			public int		m_Collision;
			public int		m_CollisionStartup;
			public Vector3	center;
			public Vector3	size;
			public float	radius;
			public float	height;
			public int		direction;
			public int		m_GroupNum;
			public string[]	m_GroupIDList;

			// プレハブ
			public Vector3		position;
			public Vector3		localPosition;
			public Vector3		eulerAngles;
			public Vector3		localEulerAngles;
			public Quaternion	rotation;
			public Quaternion	localRotation;
			public Vector3		localScale;
		}

	}
}
