/*
 * Rebuilds a set's GameObject hierarchy from a loaded SetFileBuff onto a GameObject that carries a
 * SetSystemLeader. BuffToObject must run first: it copies the header onto the leader, stores it in
 * m_leader, preloads asset bundles (at runtime only) and prefabs, then creates group and collision
 * objects. Group children are built later in one of four ways: all at once, by index, through an
 * enumerator, or one per call via the Step pair; ungrouped objects are built by BuffToNoGroupData.
 * Every creation goes through _BuffToObject, which records each set ID pair in m_InfoTbl and
 * returns null for a pair it has already built, so one instance never builds the same entry twice.
 * m_group is shared state: whatever it holds when an object is created becomes that object's
 * Group.
 */
using System.Collections.Generic;
using UnityEngine;

public class SetBuffToObject
{
	/// <summary>
	/// Low/high set ID pair of an entry this instance has already instantiated; AddObjInfo appends
	/// these to m_InfoTbl and CheckObjInfo searches them.
	/// </summary>
	public class CMakeObjInfo
	{
		public int m_SetIDLow;

		public int m_SetIDHigh;
	}

	private SetFileBuff m_buff;

	/// <summary>
	/// Assigned only by BuffToObject; every group-building method reads m_leader.gameObject, so
	/// none of them may run before BuffToObject succeeds.
	/// </summary>
	private SetSystemLeader m_leader;

	/// <summary>
	/// Copied into SetObject.Group by _BuffToSetObject for each new object. The group methods point
	/// it at the group being filled, and BuffToNoGroupData clears it to null.
	/// </summary>
	private SetObjGroup m_group;

	private List<CMakeObjInfo> m_InfoTbl;

	/// <summary>
	/// When true, PrefabPreLoad logs each prefab's load time and the total, in milliseconds.
	/// </summary>
	private bool usestopwatch;

	public SetBuffToObject(SetFileBuff buff)
	{
		m_buff = buff;
		m_InfoTbl = new List<CMakeObjInfo>();
	}

	/// <summary>
	/// Returns false when obj has no SetSystemLeader. Otherwise the result is the AND of the group
	/// pass and the collision pass, and both of those return true in every path shown.
	/// </summary>
	public bool BuffToObject(Object obj)
	{
		// Lets the later object and enemy queueing use the same compressed or uncompressed mode
		// that AssetBundlePreLoad uses.
		AsbSetLoadMgr.m_uncomp = SetSystemMgr.uncomp_asb;
		GameObject leaderObj = obj as GameObject;
		SetSystemLeader leader = leaderObj.GetComponent<SetSystemLeader>();
		if (leader == null)
		{
			return false;
		}
		m_leader = leader;
		leader.m_SetVersion = m_buff.save_version;
		leader.m_SetLabel = m_buff.Leader_SetLabel;
		leader.m_Comment = m_buff.Leader_Comment;
		leader.m_setNum = m_buff.m_setNum;
		leaderObj.name = m_buff.Leader_name;
		leader.m_CullingSep = m_buff.Leader_CullingSep;
		List<string> list = new List<string>();
		for (int i = 0; i < m_buff.m_prefabNum; i++)
		{
			list.Add(m_buff.prefab_names[i]);
		}
		// Asset bundles are loaded only in play mode. In the editor, the per-type builders call
		// BridgeCall instead of queueing bundle work.
		if (Application.isPlaying)
		{
			AssetBundlePreLoad();
		}
		// Calls Resources.Load for every prefab the set lists before any object is built, so the
		// load time is spent here rather than inside each LoadPrefab call.
		PrefabPreLoad();
		// Groups are built before collisions, and both passes run even if the first reports
		// failure, because both results are computed before they are combined.
		bool groupOk = _BuffToGroup(leaderObj);
		bool colliOk = _BuffToCollision(leaderObj);
		bool result = true;
		if (!groupOk || !colliOk)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Builds the children of every group in the buffer, then every ungrouped object. A false
	/// return from MakeGroupChild for a missing group is ignored.
	/// </summary>
	public bool DbgAllGroupMake()
	{
		foreach (SetFileBuff.LBuffGroup item in m_buff.group_info)
		{
			MakeGroupChild(item.m_SetIDLow, item.m_SetIDHigh);
		}
		BuffToNoGroupData(m_leader.gameObject);
		return true;
	}

	public void PrefabPreLoad()
	{
		// The timings use realtimeSinceStartup in seconds, scaled by 1000; for example, a gap of
		// 0.0125 s is logged as 12.5 ms.
		float startTime = Time.realtimeSinceStartup;
		foreach (SetFileBuff.CPrefabData objPrefab in m_buff.obj_prefab)
		{
			float loadStart = Time.realtimeSinceStartup;
			Resources.Load(SetFileName.GetObjPath(objPrefab.m_prefab_path), typeof(GameObject));
			float msec = (Time.realtimeSinceStartup - loadStart) * 1000f;
			if (usestopwatch)
			{
				Debug.Log("オブジェクト : " + objPrefab.m_prefab_path + " : " + msec + "ミリ秒");
			}
		}
		foreach (SetFileBuff.CPrefabData enemyPrefab in m_buff.enemy_prefab)
		{
			float loadStart = Time.realtimeSinceStartup;
			Resources.Load(SetFileName.GetEnemyPath(enemyPrefab.m_prefab_path), typeof(GameObject));
			float msec = (Time.realtimeSinceStartup - loadStart) * 1000f;
			if (usestopwatch)
			{
				Debug.Log("エネミー : " + enemyPrefab.m_prefab_path + " : " + msec + "ミリ秒");
			}
		}
		if (usestopwatch)
		{
			float msec = (Time.realtimeSinceStartup - startTime) * 1000f;
			Debug.Log("prefab事前ロードの時間 : " + msec + "ミリ秒");
		}
	}

	/// <summary>
	/// Releases the same bundles AssetBundlePreLoad requests: slots 0 to 4 of the model and effect
	/// bundle for each object and enemy prefab ID. An empty path means that slot has no bundle.
	/// </summary>
	public void AssetBundleDelete()
	{
		foreach (SetFileBuff.CPrefabData objPrefab in m_buff.obj_prefab)
		{
			for (int i = 0; i < 5; i++)
			{
				string objectAsbPath = m_buff.GetObjectAsbPath(objPrefab.m_id, i);
				if (objectAsbPath.CompareTo(string.Empty) != 0)
				{
					AsbLoadMgr.Delete(objectAsbPath);
				}
				objectAsbPath = m_buff.GetObjectEffAsbPath(objPrefab.m_id, i);
				if (objectAsbPath.CompareTo(string.Empty) != 0)
				{
					AsbLoadMgr.Delete(objectAsbPath);
				}
			}
		}
		foreach (SetFileBuff.CPrefabData enemyPrefab in m_buff.enemy_prefab)
		{
			for (int j = 0; j < 5; j++)
			{
				string enemyAsbPath = m_buff.GetEnemyAsbPath(enemyPrefab.m_id, j);
				if (enemyAsbPath.CompareTo(string.Empty) != 0)
				{
					AsbLoadMgr.Delete(enemyAsbPath);
				}
				enemyAsbPath = m_buff.GetEnemyEffAsbPath(enemyPrefab.m_id, j);
				if (enemyAsbPath.CompareTo(string.Empty) != 0)
				{
					AsbLoadMgr.Delete(enemyAsbPath);
				}
			}
		}
	}

	/// <summary>
	/// For each object and enemy prefab ID, this walks slots 0 to 4 and requests the main bundle
	/// and the effect bundle of each slot, skipping empty paths. AssetCallBack runs on each loaded
	/// asset.
	/// </summary>
	public void AssetBundlePreLoad()
	{
		foreach (SetFileBuff.CPrefabData objPrefab in m_buff.obj_prefab)
		{
			for (int i = 0; i < 5; i++)
			{
				string objectAsbPath = m_buff.GetObjectAsbPath(objPrefab.m_id, i);
				if (objectAsbPath.CompareTo(string.Empty) != 0)
				{
					// In uncompressed mode the bundle is loaded synchronously and then unloaded at
					// once by path. Otherwise an asynchronous load is started and left running.
					if (SetSystemMgr.uncomp_asb)
					{
						AsbLoadMgr.LoadUncomp(AsbSetLoadMgr.GetObjectAsbName(objPrefab.m_id, i), objectAsbPath, AssetCallBack);
						AsbLoadMgr.Unload(objectAsbPath);
					}
					else
					{
						AsbLoadMgr.LoadAsync(AsbSetLoadMgr.GetObjectAsbName(objPrefab.m_id, i), objectAsbPath, AssetCallBack);
					}
				}
				objectAsbPath = m_buff.GetObjectEffAsbPath(objPrefab.m_id, i);
				// Skips only this slot's effect bundle; the main bundle for the same slot was
				// already handled above.
				if (objectAsbPath.CompareTo(string.Empty) == 0)
				{
					continue;
				}
				if (SetSystemMgr.uncomp_asb)
				{
					AsbLoadMgr.LoadUncomp(AsbSetLoadMgr.GetObjectEffAsbName(objPrefab.m_id, i), objectAsbPath, AssetCallBack);
					AsbLoadMgr.Unload(objectAsbPath);
				}
				else
				{
					AsbLoadMgr.LoadAsync(AsbSetLoadMgr.GetObjectEffAsbName(objPrefab.m_id, i), objectAsbPath, AssetCallBack);
				}
			}
		}
		foreach (SetFileBuff.CPrefabData enemyPrefab in m_buff.enemy_prefab)
		{
			for (int j = 0; j < 5; j++)
			{
				string enemyAsbPath = m_buff.GetEnemyAsbPath(enemyPrefab.m_id, j);
				if (enemyAsbPath.CompareTo(string.Empty) != 0)
				{
					if (SetSystemMgr.uncomp_asb)
					{
						AsbLoadMgr.LoadUncomp(AsbSetLoadMgr.GetEnemyAsbName(enemyPrefab.m_id, j), enemyAsbPath, AssetCallBack);
						AsbLoadMgr.Unload(enemyAsbPath);
					}
					else
					{
						AsbLoadMgr.LoadAsync(AsbSetLoadMgr.GetEnemyAsbName(enemyPrefab.m_id, j), enemyAsbPath, AssetCallBack);
					}
				}
				enemyAsbPath = m_buff.GetEnemyEffAsbPath(enemyPrefab.m_id, j);
				if (enemyAsbPath.CompareTo(string.Empty) == 0)
				{
					continue;
				}
				if (SetSystemMgr.uncomp_asb)
				{
					AsbLoadMgr.LoadUncomp(AsbSetLoadMgr.GetEnemyEffAsbName(enemyPrefab.m_id, j), enemyAsbPath, AssetCallBack);
					AsbLoadMgr.Unload(enemyAsbPath);
				}
				else
				{
					AsbLoadMgr.LoadAsync(AsbSetLoadMgr.GetEnemyEffAsbName(enemyPrefab.m_id, j), enemyAsbPath, AssetCallBack);
				}
			}
		}
	}

	/// <summary>
	/// m_MakeChild stays false while the children are built and becomes true only after the loop.
	/// Children with no object data are skipped, and children already built get null from
	/// _BuffToObject, so they are not added to the group again.
	/// </summary>
	public bool MakeGroupChild(int lowid, int highid)
	{
		SetFileBuff.LBuffGroup groupData = m_buff.GetGroupData(lowid, highid);
		if (groupData == null)
		{
			if (SetSystemMgr.log_out)
			{
				Debug.Log("指定されたグループが見つかりませんでした。");
			}
			return false;
		}
		groupData.m_MakeChild = false;
		// Sets m_group before building so every child created below gets this group as its Group.
		m_group = groupData.m_GroupObject.GetComponent<SetObjGroup>();
		foreach (SetFileBuff.LBuffGroup.LBuffGroupChild item in groupData.m_ChildInfo)
		{
			SetFileBuff.LBuffObject objectData = m_buff.GetObjectData(item.m_IDLow, item.m_IDHigh);
			if (objectData != null)
			{
				GameObject gameObject = _BuffToObject(m_leader.gameObject, groupData.m_GroupObject, objectData);
				if (gameObject != null)
				{
					m_group.AddChildList(gameObject.GetComponent<SetObject>());
				}
			}
		}
		groupData.m_MakeChild = true;
		return true;
	}

	/// <summary>
	/// Builds only the child at position no in m_ChildInfo. no must be between 0 and Count-1, or
	/// the list indexer throws. Returns false for a missing group or missing object data.
	/// </summary>
	public bool MakeGroupChildNo(int lowid, int highid, int no)
	{
		SetFileBuff.LBuffGroup groupData = m_buff.GetGroupData(lowid, highid);
		if (groupData == null)
		{
			if (SetSystemMgr.log_out)
			{
				Debug.Log("指定されたグループが見つかりませんでした。");
			}
			return false;
		}
		groupData.m_MakeChild = false;
		m_group = groupData.m_GroupObject.GetComponent<SetObjGroup>();
		SetFileBuff.LBuffGroup.LBuffGroupChild child = groupData.m_ChildInfo[no];
		SetFileBuff.LBuffObject objectData = m_buff.GetObjectData(child.m_IDLow, child.m_IDHigh);
		if (objectData == null)
		{
			return false;
		}
		GameObject gameObject = _BuffToObject(m_leader.gameObject, groupData.m_GroupObject, objectData);
		if (gameObject != null)
		{
			m_group.AddChildList(gameObject.GetComponent<SetObject>());
		}
		return true;
	}

	/// <summary>
	/// Yields false once if the group is missing. Otherwise yields true after each child that has
	/// object data, then sets m_MakeChild and yields a final true. For example, three children that
	/// all have data give four true values, so a caller can build one child per MoveNext, such as
	/// one per frame.
	/// </summary>
	public IEnumerator<bool> MakeGroupChildSync(int lowid, int highid)
	{
		SetFileBuff.LBuffGroup group = m_buff.GetGroupData(lowid, highid);
		if (group == null)
		{
			if (SetSystemMgr.log_out)
			{
				Debug.Log("指定されたグループが見つかりませんでした。");
			}
			yield return false;
			yield break;
		}
		group.m_MakeChild = false;
		m_group = group.m_GroupObject.GetComponent<SetObjGroup>();
		foreach (SetFileBuff.LBuffGroup.LBuffGroupChild child_info in group.m_ChildInfo)
		{
			SetFileBuff.LBuffObject obj_info = m_buff.GetObjectData(child_info.m_IDLow, child_info.m_IDHigh);
			if (obj_info != null)
			{
				GameObject make = _BuffToObject(m_leader.gameObject, group.m_GroupObject, obj_info);
				if (make != null)
				{
					m_group.AddChildList(make.GetComponent<SetObject>());
				}
				yield return true;
			}
		}
		group.m_MakeChild = true;
		yield return true;
	}

	/// <summary>
	/// Rewinds a group for MakeGroupChildStep by resetting m_MakeIndex to 0 and clearing
	/// m_MakeChild. It builds nothing itself.
	/// </summary>
	public void MakeGroupChildStepStart(int lowid, int highid)
	{
		SetFileBuff.LBuffGroup groupData = m_buff.GetGroupData(lowid, highid);
		if (groupData == null)
		{
			if (SetSystemMgr.log_out)
			{
				Debug.Log("指定されたグループが見つかりませんでした。");
			}
			return;
		}
		groupData.m_MakeIndex = 0;
		groupData.m_MakeChild = false;
		groupData.m_MakeChildStart = true;
	}

	/// <summary>
	/// Builds at most one child per call and advances m_MakeIndex even when the child has no data.
	/// With two children, the first call builds index 0 and returns false, the second builds index
	/// 1, sets m_MakeChild and returns true, and any further call returns true without building.
	/// </summary>
	public bool MakeGroupChildStep(int lowid, int highid)
	{
		SetFileBuff.LBuffGroup groupData = m_buff.GetGroupData(lowid, highid);
		if (groupData == null)
		{
			if (SetSystemMgr.log_out)
			{
				Debug.Log("指定されたグループが見つかりませんでした。");
			}
			return false;
		}
		bool result = false;
		// Reached once the cursor is past the last child; it also returns true at once for a group
		// with no children.
		if (groupData.m_MakeIndex >= groupData.m_ChildInfo.Count)
		{
			return true;
		}
		SetFileBuff.LBuffGroup.LBuffGroupChild child = groupData.m_ChildInfo[groupData.m_MakeIndex];
		SetFileBuff.LBuffObject objectData = m_buff.GetObjectData(child.m_IDLow, child.m_IDHigh);
		if (objectData != null)
		{
			m_group = groupData.m_GroupObject.GetComponent<SetObjGroup>();
			GameObject gameObject = _BuffToObject(m_leader.gameObject, groupData.m_GroupObject, objectData);
			if (gameObject != null)
			{
				m_group.AddChildList(gameObject.GetComponent<SetObject>());
			}
		}
		groupData.m_MakeIndex++;
		if (groupData.m_MakeIndex >= groupData.m_ChildInfo.Count)
		{
			if (SetSystemMgr.log_out)
			{
				Debug.Log("グループ完了 : " + groupData.m_GroupObject.name);
			}
			groupData.m_MakeChild = true;
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Each group entry names its own group object by set ID. That object is built directly under
	/// the leader, given the entry's child count, and registered with the leader; its children are
	/// not built here.
	/// </summary>
	private bool _BuffToGroup(GameObject obj)
	{
		foreach (SetFileBuff.LBuffGroup item in m_buff.group_info)
		{
			SetFileBuff.LBuffObject objectData = m_buff.GetObjectData(item.m_SetIDLow, item.m_SetIDHigh);
			if (objectData == null)
			{
				Debug.LogError("グループが存在しません。データが正常に読み込まれているか確認してください。");
				continue;
			}
			// In play mode, groups flagged m_NoLoadFlg are not built here, so their m_GroupObject
			// is not assigned by this pass.
			if (Application.isPlaying && item.m_NoLoadFlg)
			{
				continue;
			}
			item.m_GroupObject = _BuffToObject(obj, null, objectData);
			item.m_GroupObject.GetComponent<SetObjGroup>().m_ChildNum = item.m_ChildNum;
			m_leader.AddGroup(item.m_GroupObject.GetComponent<SetObjGroup>());
		}
		return true;
	}

	/// <summary>
	/// Builds each collision entry under the leader and registers its SetObjCollider with the
	/// leader. Entries with no matching object data are logged and skipped.
	/// </summary>
	private bool _BuffToCollision(GameObject obj)
	{
		foreach (SetFileBuff.LBuffCollision item in m_buff.colli_info)
		{
			SetFileBuff.LBuffObject objectData = m_buff.GetObjectData(item.m_SetIDLow, item.m_SetIDHigh);
			if (objectData == null)
			{
				Debug.LogError("コリジョンが存在しません。データが正常に読み込まれているか確認してください。");
			}
			else
			{
				GameObject gameObject = _BuffToObject(obj, null, objectData);
				m_leader.AddCollider(gameObject.GetComponent<SetObjCollider>());
			}
		}
		return true;
	}

	/// <summary>
	/// Clears m_group so none of these objects gets a Group. It skips entries with no set data,
	/// entries whose m_GroupParent flag is set (the group methods build those), and group-type
	/// entries (_BuffToGroup builds those).
	/// </summary>
	public bool BuffToNoGroupData(GameObject obj)
	{
		m_group = null;
		foreach (SetFileBuff.LBuffObject game_object in m_buff.game_object)
		{
			if (game_object.setobject == null)
			{
				continue;
			}
			if (game_object.setobject.m_GroupParent)
			{
				continue;
			}
			if (game_object.setobject.type != (int)SetObject.SetType.ESET_GROUP)
			{
				_BuffToObject(obj, null, game_object);
			}
		}
		return true;
	}

	/// <summary>
	/// gbuff's parent is looked up by name under the group object if one is given, otherwise under
	/// the leader obj. If no child matches, the leader itself is used when its own name matches,
	/// then the group object; otherwise the new object stays at the scene root.
	/// </summary>
	private GameObject _BuffToObject(GameObject obj, GameObject gobj, SetFileBuff.LBuffObject gbuff)
	{
		SetFileBuff.LBuffObject.LBuffSet setobject = gbuff.setobject;
		// Returns null for a set ID pair this instance has already built; every caller checks or
		// uses the return value accordingly.
		if (CheckObjInfo(setobject.m_SetIDLow, setobject.m_SetIDHigh))
		{
			return null;
		}
		GameObject gameObject = new GameObject();
		gameObject.name = gbuff.obj_name;
		Transform parent = (gobj != null) ? Util.FindChild(gobj.transform, gbuff.parent_name) : Util.FindChild(obj.transform, gbuff.parent_name);
		if (parent != null)
		{
			gameObject.transform.parent = parent;
		}
		else if (obj.name.CompareTo(gbuff.parent_name) == 0)
		{
			gameObject.transform.parent = obj.transform;
		}
		else if (gobj != null && gobj.name.CompareTo(gbuff.parent_name) == 0)
		{
			gameObject.transform.parent = gobj.transform;
		}
		// The parent is assigned before the transform values are applied, so the local values in
		// gbuff are read relative to that parent.
		_BuffToTransData(gameObject, gbuff);
		_BuffToSetObject(gameObject, gbuff);
		SetObject setobj = gameObject.GetComponent<SetObject>();
		_BuffToCommonWork(setobj, setobject);
		setobj.m_CullingFlg = setobject.m_CullingFlg;
		setobj.m_CullingMove = setobject.m_CullingMove;
		setobj.m_CullingType = setobject.m_CullingType;
		setobj.m_CullingChild = setobject.m_CullingChild;
		setobj.m_CullingChildArea = setobject.m_CullingChildArea;
		setobj.m_CullingCenter = setobject.m_CullingCenter;
		// Keeps a copy of the culling center just loaded, taken before UpdateCullingCorner runs.
		setobj.m_CullingCenterBuff = setobj.m_CullingCenter;
		setobj.m_CullingSize = setobject.m_CullingSize;
		setobj.m_TBCullingFlg = setobject.m_TBCullingFlg;
		setobj.m_TBCullingArea = setobject.m_TBCullingArea;
		setobj.UpdateCullingCorner();
		// A type code outside these five adds no type-specific data.
		switch (setobject.type)
		{
		case (int)SetObject.SetType.ESET_OBJECT:
			_BuffToSetObjObject(gameObject, setobject);
			break;
		case (int)SetObject.SetType.ESET_ENEMY:
			_BuffToSetObjEnemy(gameObject, setobject);
			break;
		case (int)SetObject.SetType.ESET_GROUP:
			_BuffToSetObjGroup(gameObject, setobject);
			break;
		case (int)SetObject.SetType.ESET_COLLISION:
			_BuffToSetObjCollider(gameObject, setobject);
			break;
		case (int)SetObject.SetType.ESET_BREAK:
			_BuffToSetObjBreak(gameObject, setobject);
			break;
		}
		// The pair is recorded only after the build completes, so an exception thrown midway
		// leaves it unrecorded.
		AddObjInfo(setobject.m_SetIDLow, setobject.m_SetIDHigh);
		return gameObject;
	}

	/// <summary>
	/// Each property pair here describes the same transform state, so the later assignment of each
	/// pair takes effect: localPosition, localRotation and localScale decide the final transform.
	/// </summary>
	private bool _BuffToTransData(GameObject obj, SetFileBuff.LBuffObject gbuff)
	{
		obj.transform.position = gbuff.position;
		obj.transform.localPosition = gbuff.localPosition;
		obj.transform.eulerAngles = gbuff.eulerAngles;
		obj.transform.localEulerAngles = gbuff.localEulerAngles;
		obj.transform.rotation = gbuff.rotation;
		obj.transform.localRotation = gbuff.localRotation;
		obj.transform.localScale = gbuff.localScale;
		return true;
	}

	/// <summary>
	/// Adds the SetObject subclass that matches the type code and stamps m_Type, then copies the
	/// shared identity fields. Group comes from m_group as it stands at this moment.
	/// </summary>
	private bool _BuffToSetObject(GameObject obj, SetFileBuff.LBuffObject gbuff)
	{
		SetFileBuff.LBuffObject.LBuffSet setobject = gbuff.setobject;
		SetObject setobj = null;
		switch (setobject.type)
		{
		case (int)SetObject.SetType.ESET_OBJECT:
		{
			SetObjObject setObjObject = obj.AddComponent<SetObjObject>();
			setObjObject.m_Type = (int)SetObject.SetType.ESET_OBJECT;
			setobj = setObjObject;
			break;
		}
		case (int)SetObject.SetType.ESET_ENEMY:
		{
			SetObjEnemy setObjEnemy = obj.AddComponent<SetObjEnemy>();
			setObjEnemy.m_Type = (int)SetObject.SetType.ESET_ENEMY;
			setobj = setObjEnemy;
			break;
		}
		case (int)SetObject.SetType.ESET_GROUP:
		{
			SetObjGroup setObjGroup = obj.AddComponent<SetObjGroup>();
			setObjGroup.m_Type = (int)SetObject.SetType.ESET_GROUP;
			setobj = setObjGroup;
			break;
		}
		case (int)SetObject.SetType.ESET_COLLISION:
		{
			SetObjCollider setObjCollider = obj.AddComponent<SetObjCollider>();
			setObjCollider.m_Type = (int)SetObject.SetType.ESET_COLLISION;
			setobj = setObjCollider;
			break;
		}
		case (int)SetObject.SetType.ESET_BREAK:
		{
			SetObjBreak setObjBreak = obj.AddComponent<SetObjBreak>();
			setObjBreak.m_Type = (int)SetObject.SetType.ESET_BREAK;
			setobj = setObjBreak;
			break;
		}
		}
		setobj.m_Deptype = setobject.m_Deptype;
		setobj.TypeID = setobject.m_TypeID;
		setobj.SetID = setobject.m_SetID;
		setobj.m_SetIDLow = setobject.m_SetIDLow;
		setobj.m_SetIDHigh = setobject.m_SetIDHigh;
		setobj.m_GroupID = setobject.m_GroupID;
		setobj.Leader = m_leader;
		setobj.Group = m_group;
		return true;
	}

	/// <summary>
	/// Copies the generic work slots, the three referenced set ID pairs and the prefab path from
	/// the buffer without change.
	/// </summary>
	private bool _BuffToCommonWork(SetObject setobj, SetFileBuff.LBuffObject.LBuffSet set)
	{
		setobj.m_WorkInt1 = set.m_WorkInt1;
		setobj.m_WorkInt2 = set.m_WorkInt2;
		setobj.m_WorkInt3 = set.m_WorkInt3;
		setobj.m_WorkInt4 = set.m_WorkInt4;
		setobj.m_WorkInt5 = set.m_WorkInt5;
		setobj.m_WorkInt6 = set.m_WorkInt6;
		setobj.m_WorkFloat1 = set.m_WorkFloat1;
		setobj.m_WorkFloat2 = set.m_WorkFloat2;
		setobj.m_WorkFloat3 = set.m_WorkFloat3;
		setobj.m_WorkFloat4 = set.m_WorkFloat4;
		setobj.m_WorkFloat5 = set.m_WorkFloat5;
		setobj.m_WorkFloat6 = set.m_WorkFloat6;
		setobj.m_WorkString1 = set.m_WorkString1;
		setobj.m_WorkString2 = set.m_WorkString2;
		setobj.m_WorkString3 = set.m_WorkString3;
		setobj.m_RefSetID1Low = set.m_RefSetID1Low;
		setobj.m_RefSetID1High = set.m_RefSetID1High;
		setobj.m_RefSetID2Low = set.m_RefSetID2Low;
		setobj.m_RefSetID2High = set.m_RefSetID2High;
		setobj.m_RefSetID3Low = set.m_RefSetID3Low;
		setobj.m_RefSetID3High = set.m_RefSetID3High;
		setobj.m_PrefabPath = set.m_PrefabPath;
		return true;
	}

	private bool _BuffToSetObjObject(GameObject obj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		SetObjObject component = obj.GetComponent<SetObjObject>();
		component.m_ObjectNo = buff.m_ObjectNo;
		// Set files saved at version 303 or later resolve the prefab through the buffer's per-type
		// table using TypeID. Older files load by object number instead.
		if (m_leader.m_SetVersion >= 303)
		{
			component.LoadPrefab(SetFileName.GetObjPath(m_buff.GetObjPrefabFile(component.m_TypeID)));
		}
		else
		{
			component.LoadObject(component.m_ObjectNo);
		}
		// Runs after the load so the spawned instance, if any, gets the buffered name and
		// transform.
		_BuffToPrefab(component, buff);
		component.SetWork();
		if (Application.isPlaying)
		{
			AsbSetLoadMgr.AddObjectQueue(obj, SetSystemMgr.uncomp_asb, null);
		}
		else
		{
			component.BridgeCall();
		}
		return true;
	}

	/// <summary>
	/// Same flow as _BuffToSetObjObject, except that the buffer's m_ObjectNo is stored as m_EnemyNo
	/// and enemy paths and queues are used.
	/// </summary>
	private bool _BuffToSetObjEnemy(GameObject obj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		SetObjEnemy component = obj.GetComponent<SetObjEnemy>();
		component.m_EnemyNo = buff.m_ObjectNo;
		if (m_leader.m_SetVersion >= 303)
		{
			component.LoadPrefab(SetFileName.GetEnemyPath(m_buff.GetEnemyPrefabFile(component.m_TypeID)));
		}
		else
		{
			component.LoadObject(component.m_EnemyNo);
		}
		_BuffToPrefab(component, buff);
		component.SetWork();
		if (Application.isPlaying)
		{
			AsbSetLoadMgr.AddEnemyQueue(obj, SetSystemMgr.uncomp_asb, null);
		}
		else
		{
			component.BridgeCall();
		}
		return true;
	}

	private bool _BuffToSetObjGroup(GameObject obj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		SetObjGroup component = obj.GetComponent<SetObjGroup>();
		component.m_Comment = buff.m_Comment;
		component.m_Stay = buff.m_Stay;
		component.m_StartDisable = buff.m_StartDisable;
		component.m_NoLoadFlg = buff.m_NoLoadFlg;
		component.m_StartSEDisable = buff.m_StartSEDisable;
		component.m_GroupType = buff.m_GroupType;
		component.m_PutType = buff.m_PutType;
		component.m_PutIntr = buff.m_PutIntr;
		component.EnemyAtkNum = buff.m_EnemyAtkNum;
		component.EnemyAtkIntr = buff.m_EnemyAtkIntr;
		// Only infinite-pop groups get the pop parameters and a SetInfPop component.
		if (component.m_GroupType == (int)SetObjGroup.emGroupType.GTYPE_INFPOP)
		{
			_BuffToSetObjInfpop(component, buff);
			obj.AddComponent<SetInfPop>();
		}
		return true;
	}

	/// <summary>
	/// Both level set ID arrays are sized from m_popendlvsetidnum, so the buffer arrays need at
	/// least that many entries; a count of 0 gives empty arrays. The single end label is wrapped in
	/// a one-element array.
	/// </summary>
	private bool _BuffToSetObjInfpop(SetObjGroup group, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		group.m_popregmax = buff.m_popregmax;
		group.m_poptrg = buff.m_poptrg;
		group.m_popmax = buff.m_popmax;
		group.m_popputtim = buff.m_popputtim;
		group.m_popendtype = buff.m_popendtype;
		group.m_popendcount = buff.m_popendcount;
		group.m_popendsecond = buff.m_popendsecond;
		group.m_popendscriptkey = buff.m_popendscriptkey;
		group.m_popendtrgtype = buff.m_popendtrgtype;
		group.m_popendlvsetidnum = buff.m_popendlvsetidnum;
		group.m_popendlvsetidlow = new int[group.m_popendlvsetidnum];
		group.m_popendlvsetidhigh = new int[group.m_popendlvsetidnum];
		for (int i = 0; i < group.m_popendlvsetidnum; i++)
		{
			group.m_popendlvsetidlow[i] = buff.m_popendlvsetidlow[i];
			group.m_popendlvsetidhigh[i] = buff.m_popendlvsetidhigh[i];
		}
		group.m_popendlabel = new string[1];
		group.m_popendlabel[0] = buff.m_popendlabel;
		return true;
	}

	private bool _BuffToSetObjCollider(GameObject obj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		SetObjCollider component = obj.GetComponent<SetObjCollider>();
		component.m_Collision = buff.m_Collision;
		component.m_CollisionStartup = buff.m_CollisionStartup;
		// A collision type outside box, sphere and capsule adds no Collider component.
		switch (component.m_Collision)
		{
		case (int)SetObjCollider.emCollisionType.TYPE_BOX:
			_BuffToSetBoxCollider(obj, buff);
			break;
		case (int)SetObjCollider.emCollisionType.TYPE_SPHERE:
			_BuffToSetSphereCollider(obj, buff);
			break;
		case (int)SetObjCollider.emCollisionType.TYPE_CAPSUL:
			_BuffToSetCapsuleCollider(obj, buff);
			break;
		}
		component.m_ScriptKey = buff.m_ScriptKey;
		component.m_GroupNum = buff.m_GroupNum;
		// m_GroupIDIndex is allocated at the same length but left zero-filled; only the ID strings
		// are copied, so the buffer list needs at least m_GroupNum entries.
		component.m_GroupIDIndex = new int[component.m_GroupNum];
		component.m_GroupIDList = new string[component.m_GroupNum];
		for (int i = 0; i < component.m_GroupNum; i++)
		{
			component.m_GroupIDList[i] = buff.m_GroupIDList[i];
		}
		return true;
	}

	private bool _BuffToSetBoxCollider(GameObject obj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		BoxCollider boxCollider = obj.AddComponent<BoxCollider>();
		// Every collider built here is a trigger, so it reports overlaps without blocking
		// movement; the same holds for the sphere and capsule below.
		boxCollider.isTrigger = true;
		boxCollider.center = buff.center;
		boxCollider.size = buff.size;
		return true;
	}

	private bool _BuffToSetSphereCollider(GameObject obj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		SphereCollider sphereCollider = obj.AddComponent<SphereCollider>();
		sphereCollider.isTrigger = true;
		sphereCollider.center = buff.center;
		sphereCollider.radius = buff.radius;
		return true;
	}

	private bool _BuffToSetCapsuleCollider(GameObject obj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		CapsuleCollider capsuleCollider = obj.AddComponent<CapsuleCollider>();
		capsuleCollider.isTrigger = true;
		capsuleCollider.center = buff.center;
		capsuleCollider.radius = buff.radius;
		capsuleCollider.height = buff.height;
		// Unity's capsule direction is an axis index: 0 is X, 1 is Y and 2 is Z.
		capsuleCollider.direction = buff.direction;
		return true;
	}

	/// <summary>
	/// Unlike objects and enemies, this always loads through the object prefab table by ObjID,
	/// whatever the set version. In play mode DropMake runs before the object is queued for asset
	/// bundles.
	/// </summary>
	private bool _BuffToSetObjBreak(GameObject obj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		SetObjBreak component = obj.GetComponent<SetObjBreak>();
		component.ObjID = buff.m_ObjID;
		component.m_DropID = buff.m_DropID;
		component.m_DropType = buff.m_DropType;
		component.m_DropRate = buff.m_DropRate;
		component.LoadPrefab(SetFileName.GetObjPath(m_buff.GetObjPrefabFile(component.ObjID)));
		_BuffToPrefab(component, buff);
		if (Application.isPlaying)
		{
			component.DropMake();
			AsbSetLoadMgr.AddObjectQueue(obj, SetSystemMgr.uncomp_asb, null);
		}
		else
		{
			component.BridgeCall();
		}
		return true;
	}

	/// <summary>
	/// Returns false when the component has no spawned object. Otherwise it applies the buffered
	/// values in the same overriding order as _BuffToTransData.
	/// </summary>
	private bool _BuffToPrefab(SetObject setobj, SetFileBuff.LBuffObject.LBuffSet buff)
	{
		if (setobj.m_Object == null)
		{
			return false;
		}
		setobj.m_Object.name = buff.name;
		setobj.m_Object.transform.position = buff.position;
		setobj.m_Object.transform.localPosition = buff.localPosition;
		setobj.m_Object.transform.eulerAngles = buff.eulerAngles;
		setobj.m_Object.transform.localEulerAngles = buff.localEulerAngles;
		setobj.m_Object.transform.rotation = buff.rotation;
		setobj.m_Object.transform.localRotation = buff.localRotation;
		setobj.m_Object.transform.localScale = buff.localScale;
		return true;
	}

	private void AddObjInfo(int low, int high)
	{
		CMakeObjInfo info = new CMakeObjInfo();
		info.m_SetIDLow = low;
		info.m_SetIDHigh = high;
		m_InfoTbl.Add(info);
	}

	/// <summary>
	/// Linear scan of every pair recorded so far, so each check costs more as more objects are
	/// built.
	/// </summary>
	private bool CheckObjInfo(int low, int high)
	{
		bool result = false;
		foreach (CMakeObjInfo item in m_InfoTbl)
		{
			if (item.m_SetIDLow == low && item.m_SetIDHigh == high)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Reassigns every shader by looking up its own name with Shader.Find, covering inactive
	/// children too. Because it edits sharedMaterials, the change reaches every renderer that uses
	/// those materials.
	/// </summary>
	public void AssetCallBack(GameObject obj)
	{
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer renderer in renderers)
		{
			Material[] materials = renderer.sharedMaterials;
			foreach (Material material in materials)
			{
				material.shader = Shader.Find(material.shader.name);
			}
		}
	}
}
