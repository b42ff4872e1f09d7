/*
 * Reads a binary set file into in-memory buffers and then answers lookups against them.
 * LoadBuffBinary drives one BinaryReader through the stream in a fixed order: header, object and
 * enemy prefab tables, group records, collision records, then the placed objects. Each part is
 * handed to a private _LoadBuff helper that advances the same reader. Many fields exist only from
 * a given save_version onward, so save_version is read first and the helpers compare against it to
 * decide which bytes are present. After loading, the Get methods search the lists by id or by a
 * low/high set-ID pair, and the asset-bundle getters forward to AsbSetLoadMgr.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Holds every record of one loaded set file; each LoadBuffBinary call replaces all lists with new
/// ones, so an earlier load's contents are no longer reachable through them.
/// </summary>
public class SetFileBuff
{
	/// <summary>
	/// One prefab-table entry keyed by m_id. The numbered slot fields default to the empty string
	/// and stay empty when the file version is too old to store them: below 304 for m_asb_path*,
	/// below 306 for the other slot groups.
	/// </summary>
	public class CPrefabData
	{
		public int m_id;

		public string m_prefab_path;

		public string m_asb_path1 = string.Empty;

		public string m_asb_path2 = string.Empty;

		public string m_asb_path3 = string.Empty;

		public string m_asb_path4 = string.Empty;

		public string m_asb_path5 = string.Empty;

		public string m_effasb_path1 = string.Empty;

		public string m_effasb_path2 = string.Empty;

		public string m_effasb_path3 = string.Empty;

		public string m_effasb_path4 = string.Empty;

		public string m_effasb_path5 = string.Empty;

		/// <summary>
		/// Slots 1..5 are returned by GetObjectPrefabPath and GetEnemyPrefabPath for no values
		/// 0..4.
		/// </summary>
		public string m_prefab_path1 = string.Empty;

		public string m_prefab_path2 = string.Empty;

		public string m_prefab_path3 = string.Empty;

		public string m_prefab_path4 = string.Empty;

		public string m_prefab_path5 = string.Empty;

		/// <summary>
		/// Slots 1..5 are returned by the EffPrefabPath getters for no values 0..4.
		/// </summary>
		public string m_effpre_path1 = string.Empty;

		public string m_effpre_path2 = string.Empty;

		public string m_effpre_path3 = string.Empty;

		public string m_effpre_path4 = string.Empty;

		public string m_effpre_path5 = string.Empty;
	}

	/// <summary>
	/// Group record from the group section; m_SetIDLow and m_SetIDHigh together form the key
	/// GetGroupData matches on.
	/// </summary>
	public class LBuffGroup
	{
		public class LBuffGroupChild
		{
			public int m_IDLow;

			public int m_IDHigh;
		}

		public int m_SetIDLow;

		public int m_SetIDHigh;

		/// <summary>
		/// Read only when save_version is 301 or later; otherwise it keeps its default of false.
		/// </summary>
		public bool m_NoLoadFlg;

		/// <summary>
		/// Child count as stored in the file; after loading it equals m_ChildInfo.Count.
		/// </summary>
		public int m_ChildNum;

		/// <summary>
		/// Low/high ID pairs of the group's children, in file order.
		/// </summary>
		public List<LBuffGroupChild> m_ChildInfo;

		public GameObject m_GroupObject;

		public bool m_MakeChildStart;

		public int m_MakeIndex;

		public bool m_MakeChild;
	}

	/// <summary>
	/// Collision record holding only the low/high set-ID key that GetCollisionData matches on.
	/// </summary>
	public class LBuffCollision
	{
		public int m_SetIDLow;

		public int m_SetIDHigh;
	}

	/// <summary>
	/// One placed object: a transform snapshot read for every entry, plus setobject, which the
	/// loader fills only when object_type is SETOBJECT and otherwise leaves null.
	/// </summary>
	public class LBuffObject
	{
		/// <summary>
		/// Set-object payload. Which fields are meaningful depends on type: group, collision and
		/// break types each read their own block, and every other type reads an object number, name
		/// and transform.
		/// </summary>
		public class LBuffSet
		{
			public bool m_GroupParent;

			/// <summary>
			/// Compared against SetObject.SetType values to choose which type-specific block
			/// follows in the stream.
			/// </summary>
			public int type;

			public int m_Deptype;

			public int m_TypeID;

			public long m_SetID;

			/// <summary>
			/// A stored zero in either half is replaced during loading by the value SetSystemMgr
			/// generates, so lookups must use the post-load pair, not the raw file values.
			/// </summary>
			public int m_SetIDLow;

			public int m_SetIDHigh;

			public string m_GroupID;

			public int m_WorkInt1;

			public int m_WorkInt2;

			public int m_WorkInt3;

			public int m_WorkInt4;

			public int m_WorkInt5;

			public int m_WorkInt6;

			public float m_WorkFloat1;

			public float m_WorkFloat2;

			public float m_WorkFloat3;

			public float m_WorkFloat4;

			public float m_WorkFloat5;

			public float m_WorkFloat6;

			public string m_WorkString1;

			public string m_WorkString2;

			public string m_WorkString3;

			/// <summary>
			/// Three referenced set IDs, each as a low/high pair, read by _LoadBuffCommonWork.
			/// </summary>
			public int m_RefSetID1Low;

			public int m_RefSetID1High;

			public int m_RefSetID2Low;

			public int m_RefSetID2High;

			public int m_RefSetID3Low;

			public int m_RefSetID3High;

			public string m_PrefabPath;

			public int m_CullingFlg;

			public bool m_CullingMove;

			public int m_CullingType;

			public bool m_CullingChild;

			public float m_CullingChildArea;

			public Vector3 m_CullingCenter;

			public Vector3 m_CullingSize;

			/// <summary>
			/// Both TB culling fields fall back to false and 0 for files older than version 312.
			/// </summary>
			public bool m_TBCullingFlg;

			public float m_TBCullingArea;

			public int m_ObjectNo;

			public string name;

			public string m_Comment;

			public bool m_Stay;

			public int m_GroupType;

			public bool m_StartDisable;

			public bool m_NoLoadFlg;

			/// <summary>
			/// False unless the file is version 313 or later and stores true.
			/// </summary>
			public bool m_StartSEDisable;

			/// <summary>
			/// The pop fields below are read only for groups whose m_GroupType is GTYPE_INFPOP.
			/// </summary>
			public int m_popregmax;

			public int m_poptrg;

			public int m_popmax;

			public float m_popputtim;

			public int m_popendtype;

			public int m_popendcount;

			public float m_popendsecond;

			public int m_popendtrgtype;

			/// <summary>
			/// Length of the two parallel arrays below; entry i of each forms one low/high set-ID
			/// pair.
			/// </summary>
			public int m_popendlvsetidnum;

			public int[] m_popendlvsetidlow;

			public int[] m_popendlvsetidhigh;

			/// <summary>
			/// Only files older than version 203 store this label; newer files store the end
			/// second, trigger type and ID list instead.
			/// </summary>
			public string m_popendlabel;

			public string m_popendscriptkey;

			public int m_PutType;

			public float m_PutIntr;

			/// <summary>
			/// Defaults to 1, with an interval of -1, for files older than version 309.
			/// </summary>
			public int m_EnemyAtkNum;

			public float m_EnemyAtkIntr;

			/// <summary>
			/// Compared against SetObjCollider.emCollisionType to pick the box, sphere or capsule
			/// block; other values read no shape data.
			/// </summary>
			public int m_Collision;

			public int m_CollisionStartup;

			public string m_ScriptKey;

			/// <summary>
			/// Shape fields shared by the collider readers: box fills center and size, sphere
			/// center and radius, capsule center, radius, height and direction.
			/// </summary>
			public Vector3 center;

			public Vector3 size;

			public float radius;

			public float height;

			public int direction;

			public int m_ObjID;

			public int m_DropID;

			public int m_DropType;

			public float m_DropRate;

			/// <summary>
			/// Number of group ID strings that follow the shape data; m_GroupIDList gets exactly
			/// this length.
			/// </summary>
			public int m_GroupNum;

			public string[] m_GroupIDList;

			/// <summary>
			/// Transform filled by the second _LoadBuffPrefabData overload for break and plain
			/// object types.
			/// </summary>
			public Vector3 position;

			public Vector3 localPosition;

			public Vector3 eulerAngles;

			public Vector3 localEulerAngles;

			public Quaternion rotation;

			public Quaternion localRotation;

			public Vector3 localScale;
		}

		/// <summary>
		/// Compared against SetSystemMgr.OBJ_TYPE: SETOBJECT triggers reading a set payload, and
		/// OBJECT entries are skipped by GetObjectData.
		/// </summary>
		public int object_type;

		public string obj_name;

		public string parent_name;

		public Vector3 position;

		public Vector3 localPosition;

		public Vector3 eulerAngles;

		public Vector3 localEulerAngles;

		public Quaternion rotation;

		public Quaternion localRotation;

		public Vector3 localScale;

		public LBuffSet setobject;
	}

	/// <summary>
	/// Format version read first; every version-gated read compares against it, so it must be set
	/// before any helper runs.
	/// </summary>
	public int save_version;

	public string Leader_SetLabel;

	public string Leader_Comment;

	public long Leader_ID;

	public string Leader_name;

	/// <summary>
	/// Present only from version 302; for older files this field is not assigned by the loader.
	/// </summary>
	public float Leader_CullingSep;

	/// <summary>
	/// In play mode this is the exact number of entries _LoadBuffGameObject reads.
	/// </summary>
	public int m_setNum;

	/// <summary>
	/// Number of group records that _LoadBuffGroupInfo reads.
	/// </summary>
	public int m_setGrpNum;

	/// <summary>
	/// Number of collision records that _LoadBuffCollisionInfo reads.
	/// </summary>
	public int m_setColliNum;

	public int m_setObjNum;

	public int m_setEneNum;

	public int m_prefabNum;

	/// <summary>
	/// Sized from m_prefabNum and filled in file order.
	/// </summary>
	public string[] prefab_names;

	public int check_sum;

	public List<CPrefabData> obj_prefab;

	public List<CPrefabData> enemy_prefab;

	public List<LBuffGroup> group_info;

	public List<LBuffCollision> colli_info;

	public List<LBuffObject> game_object;

	/// <summary>
	/// Loads the whole file in one pass. Sections carry no offsets, so each read relies on the
	/// previous one having consumed exactly its own bytes; reordering calls or changing a version
	/// gate shifts every later read. The method returns only the object-section result, while the
	/// log message reflects all three section results.
	/// </summary>
	public bool LoadBuffBinary(string filename)
	{
		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();
		// BinaryReader decodes integers and floats as little-endian and strings as length-prefixed
		// values, read from the stream WWWFileLoad.Open returns.
		BinaryReader binaryReader = new BinaryReader(WWWFileLoad.Open(filename));
		save_version = binaryReader.ReadInt32();
		Debug.Log("セットバージョン: " + save_version);
		Leader_SetLabel = binaryReader.ReadString();
		Leader_Comment = binaryReader.ReadString();
		Leader_ID = binaryReader.ReadInt64();
		Leader_name = binaryReader.ReadString();
		// Version 302 added the culling separation float, so older headers go straight from the
		// name to the counts.
		if (save_version >= 302)
		{
			Leader_CullingSep = binaryReader.ReadSingle();
		}
		m_setNum = binaryReader.ReadInt32();
		m_setGrpNum = binaryReader.ReadInt32();
		m_setColliNum = binaryReader.ReadInt32();
		m_setObjNum = binaryReader.ReadInt32();
		m_setEneNum = binaryReader.ReadInt32();
		m_prefabNum = binaryReader.ReadInt32();
		// A zero count gives an empty array and no string reads.
		prefab_names = new string[m_prefabNum];
		for (int i = 0; i < m_prefabNum; i++)
		{
			prefab_names[i] = binaryReader.ReadString();
		}
		// Read in sequence to keep the stream aligned; this method stores it without comparing it
		// to anything.
		check_sum = binaryReader.ReadInt32();
		// The lists are created before their loaders run because the helpers append to these
		// fields rather than returning lists.
		obj_prefab = new List<CPrefabData>();
		enemy_prefab = new List<CPrefabData>();
		_LoadBuffPrefabData(binaryReader);
		group_info = new List<LBuffGroup>();
		bool groupOk = _LoadBuffGroupInfo(binaryReader);
		colli_info = new List<LBuffCollision>();
		bool colliOk = _LoadBuffCollisionInfo(binaryReader);
		game_object = new List<LBuffObject>();
		// m_setNum bounds the object loop only in play mode; outside play mode the loop runs to
		// end of stream.
		bool objectOk = _LoadBuffGameObject(binaryReader, m_setNum);
		binaryReader.Close();
		binaryReader = null;
		if (!groupOk || !colliOk || !objectOk)
		{
			Debug.Log("セットファイルは、正常に読み込めませんでした。");
		}
		else
		{
			Debug.Log("バッファへの読み込み完了");
		}
		stopwatch.Stop();
		// Elapsed time covers opening, parsing and closing, and is logged only when
		// SetSystemMgr.log_out is set.
		if (SetSystemMgr.log_out)
		{
			Debug.Log("ファイルロード時間 : " + stopwatch.ElapsedMilliseconds + "ミリ秒");
		}
		return objectOk;
	}

	/// <summary>
	/// Reads two tables back to back, object prefabs then enemy prefabs, each preceded by its own
	/// Int32 count. Per entry the layout grows with version: id and path always, five bundle paths
	/// from 304, then five effect bundle paths, five prefab paths and five effect prefab paths from
	/// 306. Example: a version-305 file has 7 values per entry (id, path, five bundle paths), and
	/// the 306 fields stay empty.
	/// </summary>
	private bool _LoadBuffPrefabData(BinaryReader read)
	{
		int count = read.ReadInt32();
		int i = 0;
		while (i < count)
		{
			CPrefabData objPrefab = new CPrefabData();
			objPrefab.m_id = read.ReadInt32();
			objPrefab.m_prefab_path = read.ReadString();
			if (save_version >= 304)
			{
				objPrefab.m_asb_path1 = read.ReadString();
				objPrefab.m_asb_path2 = read.ReadString();
				objPrefab.m_asb_path3 = read.ReadString();
				objPrefab.m_asb_path4 = read.ReadString();
				objPrefab.m_asb_path5 = read.ReadString();
			}
			if (save_version >= 306)
			{
				objPrefab.m_effasb_path1 = read.ReadString();
				objPrefab.m_effasb_path2 = read.ReadString();
				objPrefab.m_effasb_path3 = read.ReadString();
				objPrefab.m_effasb_path4 = read.ReadString();
				objPrefab.m_effasb_path5 = read.ReadString();
				objPrefab.m_prefab_path1 = read.ReadString();
				objPrefab.m_prefab_path2 = read.ReadString();
				objPrefab.m_prefab_path3 = read.ReadString();
				objPrefab.m_prefab_path4 = read.ReadString();
				objPrefab.m_prefab_path5 = read.ReadString();
				objPrefab.m_effpre_path1 = read.ReadString();
				objPrefab.m_effpre_path2 = read.ReadString();
				objPrefab.m_effpre_path3 = read.ReadString();
				objPrefab.m_effpre_path4 = read.ReadString();
				objPrefab.m_effpre_path5 = read.ReadString();
			}
			obj_prefab.Add(objPrefab);
			i++;
		}
		// The same count variable and index are reused for the enemy table, so i must be reset
		// here.
		count = read.ReadInt32();
		i = 0;
		while (i < count)
		{
			CPrefabData enemyPrefab = new CPrefabData();
			enemyPrefab.m_id = read.ReadInt32();
			enemyPrefab.m_prefab_path = read.ReadString();
			if (save_version >= 304)
			{
				enemyPrefab.m_asb_path1 = read.ReadString();
				enemyPrefab.m_asb_path2 = read.ReadString();
				enemyPrefab.m_asb_path3 = read.ReadString();
				enemyPrefab.m_asb_path4 = read.ReadString();
				enemyPrefab.m_asb_path5 = read.ReadString();
			}
			if (save_version >= 306)
			{
				enemyPrefab.m_effasb_path1 = read.ReadString();
				enemyPrefab.m_effasb_path2 = read.ReadString();
				enemyPrefab.m_effasb_path3 = read.ReadString();
				enemyPrefab.m_effasb_path4 = read.ReadString();
				enemyPrefab.m_effasb_path5 = read.ReadString();
				enemyPrefab.m_prefab_path1 = read.ReadString();
				enemyPrefab.m_prefab_path2 = read.ReadString();
				enemyPrefab.m_prefab_path3 = read.ReadString();
				enemyPrefab.m_prefab_path4 = read.ReadString();
				enemyPrefab.m_prefab_path5 = read.ReadString();
				enemyPrefab.m_effpre_path1 = read.ReadString();
				enemyPrefab.m_effpre_path2 = read.ReadString();
				enemyPrefab.m_effpre_path3 = read.ReadString();
				enemyPrefab.m_effpre_path4 = read.ReadString();
				enemyPrefab.m_effpre_path5 = read.ReadString();
			}
			enemy_prefab.Add(enemyPrefab);
			i++;
		}
		return true;
	}

	/// <summary>
	/// Reads m_setGrpNum group records, each a low/high pair, a no-load flag from version 301, then
	/// its child list.
	/// </summary>
	private bool _LoadBuffGroupInfo(BinaryReader read)
	{
		int i = 0;
		for (i = 0; i < m_setGrpNum; i++)
		{
			LBuffGroup group = new LBuffGroup();
			group.m_SetIDLow = read.ReadInt32();
			group.m_SetIDHigh = read.ReadInt32();
			if (save_version >= 301)
			{
				group.m_NoLoadFlg = read.ReadBoolean();
			}
			_LoadBuffGroupChild(read, group);
			group_info.Add(group);
		}
		return true;
	}

	/// <summary>
	/// Reads an Int32 child count followed by that many low/high pairs; the child list is replaced
	/// on every call.
	/// </summary>
	private bool _LoadBuffGroupChild(BinaryReader read, LBuffGroup group)
	{
		group.m_ChildInfo = new List<LBuffGroup.LBuffGroupChild>();
		group.m_ChildNum = read.ReadInt32();
		for (int i = 0; i < group.m_ChildNum; i++)
		{
			LBuffGroup.LBuffGroupChild child = new LBuffGroup.LBuffGroupChild();
			child.m_IDLow = read.ReadInt32();
			child.m_IDHigh = read.ReadInt32();
			group.m_ChildInfo.Add(child);
		}
		return true;
	}

	/// <summary>
	/// Each collision record is just two Int32s, read m_setColliNum times.
	/// </summary>
	private bool _LoadBuffCollisionInfo(BinaryReader read)
	{
		int i = 0;
		for (i = 0; i < m_setColliNum; i++)
		{
			LBuffCollision colli = new LBuffCollision();
			colli.m_SetIDLow = read.ReadInt32();
			colli.m_SetIDHigh = read.ReadInt32();
			colli_info.Add(colli);
		}
		return true;
	}

	/// <summary>
	/// The stopping rule depends on context: while the application is playing the loop reads
	/// exactly setNum entries; outside play mode it ignores setNum and reads until PeekChar reports
	/// -1 at end of stream. Every entry carries a fixed 23-float transform after its type and two
	/// names.
	/// </summary>
	private bool _LoadBuffGameObject(BinaryReader read, int setNum)
	{
		int count = 0;
		while (true)
		{
			if (Application.isPlaying)
			{
				if (count >= setNum)
				{
					break;
				}
			}
			else if (read.PeekChar() == -1)
			{
				break;
			}
			LBuffObject data = new LBuffObject();
			// The entry is added before its fields are read, so if a read throws, the partly
			// filled entry is already in game_object.
			game_object.Add(data);
			data.object_type = read.ReadInt32();
			data.obj_name = read.ReadString();
			data.parent_name = read.ReadString();
			data.position.x = read.ReadSingle();
			data.position.y = read.ReadSingle();
			data.position.z = read.ReadSingle();
			data.localPosition.x = read.ReadSingle();
			data.localPosition.y = read.ReadSingle();
			data.localPosition.z = read.ReadSingle();
			data.eulerAngles.x = read.ReadSingle();
			data.eulerAngles.y = read.ReadSingle();
			data.eulerAngles.z = read.ReadSingle();
			data.localEulerAngles.x = read.ReadSingle();
			data.localEulerAngles.y = read.ReadSingle();
			data.localEulerAngles.z = read.ReadSingle();
			data.rotation.x = read.ReadSingle();
			data.rotation.y = read.ReadSingle();
			data.rotation.z = read.ReadSingle();
			data.rotation.w = read.ReadSingle();
			data.localRotation.x = read.ReadSingle();
			data.localRotation.y = read.ReadSingle();
			data.localRotation.z = read.ReadSingle();
			data.localRotation.w = read.ReadSingle();
			data.localScale.x = read.ReadSingle();
			data.localScale.y = read.ReadSingle();
			data.localScale.z = read.ReadSingle();
			// Only set objects carry a payload after the transform; other entries end here.
			if (data.object_type == (int)SetSystemMgr.OBJ_TYPE.SETOBJECT)
			{
				_LoadBuffSetObject(read, data);
			}
			count++;
		}
		return true;
	}

	/// <summary>
	/// Reads the set payload in this order: group-parent flag, m_Deptype, type (the stream stores
	/// m_Deptype before type), type ID, set-ID pair, common work block, prefab path, culling block,
	/// then a block chosen by type.
	/// </summary>
	private bool _LoadBuffSetObject(BinaryReader read, LBuffObject data)
	{
		data.setobject = new LBuffObject.LBuffSet();
		data.setobject.m_GroupParent = read.ReadBoolean();
		data.setobject.m_Deptype = read.ReadInt32();
		data.setobject.type = read.ReadInt32();
		data.setobject.m_TypeID = read.ReadInt32();
		data.setobject.m_SetIDLow = read.ReadInt32();
		data.setobject.m_SetIDHigh = read.ReadInt32();
		// A zero half means no ID was stored; each half is replaced independently, before the rest
		// of the payload is read.
		if (data.setobject.m_SetIDLow == 0)
		{
			data.setobject.m_SetIDLow = SetSystemMgr.GenerateSetIDLow();
		}
		if (data.setobject.m_SetIDHigh == 0)
		{
			data.setobject.m_SetIDHigh = SetSystemMgr.GenerateSetIDHigh();
		}
		_LoadBuffCommonWork(read, data);
		data.setobject.m_PrefabPath = read.ReadString();
		data.setobject.m_CullingFlg = read.ReadInt32();
		data.setobject.m_CullingMove = read.ReadBoolean();
		data.setobject.m_CullingType = read.ReadInt32();
		data.setobject.m_CullingChild = read.ReadBoolean();
		data.setobject.m_CullingChildArea = read.ReadSingle();
		data.setobject.m_CullingCenter.x = read.ReadSingle();
		data.setobject.m_CullingCenter.y = read.ReadSingle();
		data.setobject.m_CullingCenter.z = read.ReadSingle();
		data.setobject.m_CullingSize.x = read.ReadSingle();
		data.setobject.m_CullingSize.y = read.ReadSingle();
		data.setobject.m_CullingSize.z = read.ReadSingle();
		if (save_version >= 312)
		{
			data.setobject.m_TBCullingFlg = read.ReadBoolean();
			data.setobject.m_TBCullingArea = read.ReadSingle();
		}
		else
		{
			data.setobject.m_TBCullingFlg = false;
			data.setobject.m_TBCullingArea = 0f;
		}
		// Group type: comment, stay flag and group type always; start and no-load flags from 301;
		// SE flag from 313; put type and interval from 305; enemy attack count and interval from
		// 309.
		if (data.setobject.type == (int)SetObject.SetType.ESET_GROUP)
		{
			data.setobject.m_Comment = read.ReadString();
			data.setobject.m_Stay = read.ReadBoolean();
			data.setobject.m_GroupType = read.ReadInt32();
			if (save_version >= 301)
			{
				data.setobject.m_StartDisable = read.ReadBoolean();
				data.setobject.m_NoLoadFlg = read.ReadBoolean();
			}
			data.setobject.m_StartSEDisable = false;
			if (save_version >= 313)
			{
				data.setobject.m_StartSEDisable = read.ReadBoolean();
			}
			if (save_version >= 305)
			{
				data.setobject.m_PutType = read.ReadInt32();
				data.setobject.m_PutIntr = read.ReadSingle();
			}
			if (save_version >= 309)
			{
				data.setobject.m_EnemyAtkNum = read.ReadInt32();
				data.setobject.m_EnemyAtkIntr = read.ReadSingle();
			}
			else
			{
				data.setobject.m_EnemyAtkNum = 1;
				data.setobject.m_EnemyAtkIntr = -1f;
			}
			// Only GTYPE_INFPOP groups carry extra data; any other group type ends the payload
			// here.
			switch (data.setobject.m_GroupType)
			{
			case (int)SetObjGroup.emGroupType.GTYPE_INFPOP:
				_LoadBuffInfPop(read, data);
				break;
			}
		}
		else if (data.setobject.type == (int)SetObject.SetType.ESET_COLLISION)
		{
			// Collision type: collision kind, startup value, script key from 307, the shape block
			// for the kind, then the group ID list.
			data.setobject.m_Collision = read.ReadInt32();
			data.setobject.m_CollisionStartup = read.ReadInt32();
			if (save_version >= 307)
			{
				data.setobject.m_ScriptKey = read.ReadString();
			}
			switch (data.setobject.m_Collision)
			{
			case (int)SetObjCollider.emCollisionType.TYPE_BOX:
				_LoadBuffBoxCollider(read, data);
				break;
			case (int)SetObjCollider.emCollisionType.TYPE_SPHERE:
				_LoadBuffSphereCollider(read, data);
				break;
			case (int)SetObjCollider.emCollisionType.TYPE_CAPSUL:
				_LoadBuffCapsuleCollider(read, data);
				break;
			}
			// The group list follows the shape block even when the kind matched no case.
			data.setobject.m_GroupNum = read.ReadInt32();
			data.setobject.m_GroupIDList = new string[data.setobject.m_GroupNum];
			for (int i = 0; i < data.setobject.m_GroupNum; i++)
			{
				data.setobject.m_GroupIDList[i] = read.ReadString();
			}
		}
		else if (data.setobject.type == (int)SetObject.SetType.ESET_BREAK)
		{
			// Break type reads object and drop fields before the name, then the transform.
			data.setobject.m_ObjID = read.ReadInt32();
			data.setobject.m_DropID = read.ReadInt32();
			data.setobject.m_DropType = read.ReadInt32();
			data.setobject.m_DropRate = read.ReadSingle();
			data.setobject.name = read.ReadString();
			_LoadBuffPrefabData(read, data);
		}
		else
		{
			// Any other type reads object number, name and transform.
			data.setobject.m_ObjectNo = read.ReadInt32();
			data.setobject.name = read.ReadString();
			_LoadBuffPrefabData(read, data);
		}
		return true;
	}

	/// <summary>
	/// Reads the block shared by every set object: group ID string, six ints, six floats, three
	/// strings and three low/high reference pairs, 22 values in all.
	/// </summary>
	private bool _LoadBuffCommonWork(BinaryReader read, LBuffObject data)
	{
		data.setobject.m_GroupID = read.ReadString();
		data.setobject.m_WorkInt1 = read.ReadInt32();
		data.setobject.m_WorkInt2 = read.ReadInt32();
		data.setobject.m_WorkInt3 = read.ReadInt32();
		data.setobject.m_WorkInt4 = read.ReadInt32();
		data.setobject.m_WorkInt5 = read.ReadInt32();
		data.setobject.m_WorkInt6 = read.ReadInt32();
		data.setobject.m_WorkFloat1 = read.ReadSingle();
		data.setobject.m_WorkFloat2 = read.ReadSingle();
		data.setobject.m_WorkFloat3 = read.ReadSingle();
		data.setobject.m_WorkFloat4 = read.ReadSingle();
		data.setobject.m_WorkFloat5 = read.ReadSingle();
		data.setobject.m_WorkFloat6 = read.ReadSingle();
		data.setobject.m_WorkString1 = read.ReadString();
		data.setobject.m_WorkString2 = read.ReadString();
		data.setobject.m_WorkString3 = read.ReadString();
		data.setobject.m_RefSetID1Low = read.ReadInt32();
		data.setobject.m_RefSetID1High = read.ReadInt32();
		data.setobject.m_RefSetID2Low = read.ReadInt32();
		data.setobject.m_RefSetID2High = read.ReadInt32();
		data.setobject.m_RefSetID3Low = read.ReadInt32();
		data.setobject.m_RefSetID3High = read.ReadInt32();
		return true;
	}

	/// <summary>
	/// Reads the pop settings. From version 203 the end condition is an end second, an optional
	/// script key (307+), a trigger type and a list of low/high set IDs; older files store one
	/// label string instead. Example: a version-305 file reads regmax, trg, max, endtype, endcount,
	/// endsecond, trgtype, then the list, skipping both putting time (310+) and script key (307+),
	/// and m_popputtim becomes 0.
	/// </summary>
	private bool _LoadBuffInfPop(BinaryReader read, LBuffObject data)
	{
		data.setobject.m_popregmax = read.ReadInt32();
		data.setobject.m_poptrg = read.ReadInt32();
		data.setobject.m_popmax = read.ReadInt32();
		if (save_version >= 310)
		{
			data.setobject.m_popputtim = read.ReadSingle();
		}
		else
		{
			data.setobject.m_popputtim = 0f;
		}
		data.setobject.m_popendtype = read.ReadInt32();
		data.setobject.m_popendcount = read.ReadInt32();
		if (save_version >= 203)
		{
			data.setobject.m_popendsecond = read.ReadSingle();
			if (save_version >= 307)
			{
				data.setobject.m_popendscriptkey = read.ReadString();
			}
			data.setobject.m_popendtrgtype = read.ReadInt32();
			data.setobject.m_popendlvsetidnum = read.ReadInt32();
			// Both arrays share m_popendlvsetidnum so index i pairs a low with its high; the file
			// stores the pairs interleaved.
			data.setobject.m_popendlvsetidlow = new int[data.setobject.m_popendlvsetidnum];
			data.setobject.m_popendlvsetidhigh = new int[data.setobject.m_popendlvsetidnum];
			for (int i = 0; i < data.setobject.m_popendlvsetidnum; i++)
			{
				data.setobject.m_popendlvsetidlow[i] = read.ReadInt32();
				data.setobject.m_popendlvsetidhigh[i] = read.ReadInt32();
			}
		}
		else
		{
			data.setobject.m_popendlabel = read.ReadString();
		}
		return true;
	}

	/// <summary>
	/// Box shape: center then size, six floats.
	/// </summary>
	private bool _LoadBuffBoxCollider(BinaryReader read, LBuffObject data)
	{
		data.setobject.center.x = read.ReadSingle();
		data.setobject.center.y = read.ReadSingle();
		data.setobject.center.z = read.ReadSingle();
		data.setobject.size.x = read.ReadSingle();
		data.setobject.size.y = read.ReadSingle();
		data.setobject.size.z = read.ReadSingle();
		return true;
	}

	/// <summary>
	/// Sphere shape: center and radius, four floats.
	/// </summary>
	private bool _LoadBuffSphereCollider(BinaryReader read, LBuffObject data)
	{
		data.setobject.center.x = read.ReadSingle();
		data.setobject.center.y = read.ReadSingle();
		data.setobject.center.z = read.ReadSingle();
		data.setobject.radius = read.ReadSingle();
		return true;
	}

	/// <summary>
	/// Capsule shape: center, radius and height as floats, then direction as an Int32.
	/// </summary>
	private bool _LoadBuffCapsuleCollider(BinaryReader read, LBuffObject data)
	{
		data.setobject.center.x = read.ReadSingle();
		data.setobject.center.y = read.ReadSingle();
		data.setobject.center.z = read.ReadSingle();
		data.setobject.radius = read.ReadSingle();
		data.setobject.height = read.ReadSingle();
		data.setobject.direction = read.ReadInt32();
		return true;
	}

	/// <summary>
	/// Overload of the prefab-table reader with a different job: it reads the 23-float transform
	/// into setobject for break and plain set types, in the same order as the entry transform in
	/// _LoadBuffGameObject.
	/// </summary>
	private bool _LoadBuffPrefabData(BinaryReader read, LBuffObject data)
	{
		data.setobject.position.x = read.ReadSingle();
		data.setobject.position.y = read.ReadSingle();
		data.setobject.position.z = read.ReadSingle();
		data.setobject.localPosition.x = read.ReadSingle();
		data.setobject.localPosition.y = read.ReadSingle();
		data.setobject.localPosition.z = read.ReadSingle();
		data.setobject.eulerAngles.x = read.ReadSingle();
		data.setobject.eulerAngles.y = read.ReadSingle();
		data.setobject.eulerAngles.z = read.ReadSingle();
		data.setobject.localEulerAngles.x = read.ReadSingle();
		data.setobject.localEulerAngles.y = read.ReadSingle();
		data.setobject.localEulerAngles.z = read.ReadSingle();
		data.setobject.rotation.x = read.ReadSingle();
		data.setobject.rotation.y = read.ReadSingle();
		data.setobject.rotation.z = read.ReadSingle();
		data.setobject.rotation.w = read.ReadSingle();
		data.setobject.localRotation.x = read.ReadSingle();
		data.setobject.localRotation.y = read.ReadSingle();
		data.setobject.localRotation.z = read.ReadSingle();
		data.setobject.localRotation.w = read.ReadSingle();
		data.setobject.localScale.x = read.ReadSingle();
		data.setobject.localScale.y = read.ReadSingle();
		data.setobject.localScale.z = read.ReadSingle();
		return true;
	}

	/// <summary>
	/// Linear search returning the first group whose low and high both match, or null; with
	/// duplicate keys the earlier record wins.
	/// </summary>
	public LBuffGroup GetGroupData(int low, int high)
	{
		LBuffGroup result = null;
		foreach (LBuffGroup item in group_info)
		{
			if (item.m_SetIDLow == low && item.m_SetIDHigh == high)
			{
				result = item;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Same first-match linear search over collision records; null when none matches.
	/// </summary>
	public LBuffCollision GetCollisionData(int low, int high)
	{
		LBuffCollision result = null;
		foreach (LBuffCollision item in colli_info)
		{
			if (item.m_SetIDLow == low && item.m_SetIDHigh == high)
			{
				result = item;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Searches placed objects by their set-ID pair, which holds the generated value wherever the
	/// file stored zero; returns the first match or null.
	/// </summary>
	public LBuffObject GetObjectData(int low, int high)
	{
		LBuffObject result = null;
		foreach (LBuffObject item in game_object)
		{
			if (item.object_type == (int)SetSystemMgr.OBJ_TYPE.OBJECT)
			{
				continue;
			}
			if (item.setobject.m_SetIDLow == low && item.setobject.m_SetIDHigh == high)
			{
				result = item;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// First object prefab with a matching m_id, or null; shared by the object path getters.
	/// </summary>
	private CPrefabData GetObjePrefabData(int id)
	{
		CPrefabData result = null;
		foreach (CPrefabData item in obj_prefab)
		{
			if (item.m_id == id)
			{
				result = item;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Same first-match search over enemy_prefab.
	/// </summary>
	private CPrefabData GetEnemyPrefabData(int id)
	{
		CPrefabData result = null;
		foreach (CPrefabData item in enemy_prefab)
		{
			if (item.m_id == id)
			{
				result = item;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns the base prefab path, or the empty string when the id is unknown.
	/// </summary>
	public string GetObjPrefabFile(int id)
	{
		string result = string.Empty;
		CPrefabData objePrefabData = GetObjePrefabData(id);
		if (objePrefabData != null)
		{
			result = objePrefabData.m_prefab_path;
		}
		return result;
	}

	/// <summary>
	/// Enemy-table counterpart of GetObjPrefabFile with the same empty-string fallback.
	/// </summary>
	public string GetEnemyPrefabFile(int id)
	{
		string result = string.Empty;
		CPrefabData enemyPrefabData = GetEnemyPrefabData(id);
		if (enemyPrefabData != null)
		{
			result = enemyPrefabData.m_prefab_path;
		}
		return result;
	}

	/// <summary>
	/// The bundle name and bundle path getters forward to AsbSetLoadMgr and do not read the
	/// m_asb_path or m_effasb_path fields loaded here.
	/// </summary>
	public string GetObjectAsbName(int id, int no)
	{
		return AsbSetLoadMgr.GetObjectAsbName(id, no);
	}

	public string GetObjectEffAsbName(int id, int no)
	{
		return AsbSetLoadMgr.GetObjectEffAsbName(id, no);
	}

	/// <summary>
	/// Maps no 0..4 to slots 1..5; for example no = 2 returns m_prefab_path3. An unknown id or a no
	/// outside 0..4 returns the empty string, as does any slot from a pre-306 file.
	/// </summary>
	public string GetObjectPrefabPath(int id, int no)
	{
		string result = string.Empty;
		CPrefabData objePrefabData = GetObjePrefabData(id);
		if (objePrefabData != null)
		{
			switch (no)
			{
			case 0:
				result = objePrefabData.m_prefab_path1;
				break;
			case 1:
				result = objePrefabData.m_prefab_path2;
				break;
			case 2:
				result = objePrefabData.m_prefab_path3;
				break;
			case 3:
				result = objePrefabData.m_prefab_path4;
				break;
			case 4:
				result = objePrefabData.m_prefab_path5;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Same 0..4 mapping and fallback over the effect prefab slots.
	/// </summary>
	public string GetObjectEffPrefabPath(int id, int no)
	{
		string result = string.Empty;
		CPrefabData objePrefabData = GetObjePrefabData(id);
		if (objePrefabData != null)
		{
			switch (no)
			{
			case 0:
				result = objePrefabData.m_effpre_path1;
				break;
			case 1:
				result = objePrefabData.m_effpre_path2;
				break;
			case 2:
				result = objePrefabData.m_effpre_path3;
				break;
			case 3:
				result = objePrefabData.m_effpre_path4;
				break;
			case 4:
				result = objePrefabData.m_effpre_path5;
				break;
			}
		}
		return result;
	}

	public string GetObjectAsbPath(int id, int no)
	{
		return AsbSetLoadMgr.GetObjectAsbPath(id, no);
	}

	public string GetObjectEffAsbPath(int id, int no)
	{
		return AsbSetLoadMgr.GetObjectEffAsbPath(id, no);
	}

	/// <summary>
	/// Enemy bundle names are resolved by AsbSetLoadMgr as well.
	/// </summary>
	public string GetEnemyAsbName(int id, int no)
	{
		return AsbSetLoadMgr.GetEnemyAsbName(id, no);
	}

	public string GetEnemyEffAsbName(int id, int no)
	{
		return AsbSetLoadMgr.GetEnemyEffAsbName(id, no);
	}

	/// <summary>
	/// Enemy counterpart of GetObjectPrefabPath, searching enemy_prefab with the same 0..4 to slot
	/// 1..5 mapping and empty-string fallback.
	/// </summary>
	public string GetEnemyPrefabPath(int id, int no)
	{
		string result = string.Empty;
		CPrefabData enemyPrefabData = GetEnemyPrefabData(id);
		if (enemyPrefabData != null)
		{
			switch (no)
			{
			case 0:
				result = enemyPrefabData.m_prefab_path1;
				break;
			case 1:
				result = enemyPrefabData.m_prefab_path2;
				break;
			case 2:
				result = enemyPrefabData.m_prefab_path3;
				break;
			case 3:
				result = enemyPrefabData.m_prefab_path4;
				break;
			case 4:
				result = enemyPrefabData.m_prefab_path5;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Enemy effect prefab slots, with the same mapping and fallback.
	/// </summary>
	public string GetEnemyEffPrefabPath(int id, int no)
	{
		string result = string.Empty;
		CPrefabData enemyPrefabData = GetEnemyPrefabData(id);
		if (enemyPrefabData != null)
		{
			switch (no)
			{
			case 0:
				result = enemyPrefabData.m_effpre_path1;
				break;
			case 1:
				result = enemyPrefabData.m_effpre_path2;
				break;
			case 2:
				result = enemyPrefabData.m_effpre_path3;
				break;
			case 3:
				result = enemyPrefabData.m_effpre_path4;
				break;
			case 4:
				result = enemyPrefabData.m_effpre_path5;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Forwards to AsbSetLoadMgr like the object bundle path getters.
	/// </summary>
	public string GetEnemyAsbPath(int id, int no)
	{
		return AsbSetLoadMgr.GetEnemyAsbPath(id, no);
	}

	public string GetEnemyEffAsbPath(int id, int no)
	{
		return AsbSetLoadMgr.GetEnemyEffAsbPath(id, no);
	}
}
