/*
 * Manages the groups and colliders under one loaded set's GameObject. SetSystemLoadFile links
 * itself through m_LoadFile and, while loading, calls ColliGroupDisable, InfPopGroupDisable,
 * UpdateGroupList and LoadCollisionList in that order, plus StartUpGroupMake on the buffer path.
 * Groups and colliders reach the runtime lists through AddGroup and AddCollider. Each frame,
 * Update runs distance culling over the registered groups. The named-group calls look up a group
 * by its m_GroupID, then enable it, disable it, close it or build its children.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetSystemLeader : MonoBehaviour
{
	public string m_SetLabel = string.Empty;
	public string m_Comment = string.Empty;
	public string m_File = string.Empty;

	/// <summary>
	/// Parallel to m_GroupList: index c holds the low and high set IDs of the group named
	/// m_GroupList[c]. UpdateGroupList rebuilds all three arrays together.
	/// </summary>
	public int[]	m_GroupSetIDListLow;
	public int[]	m_GroupSetIDListHigh;
	
	public float m_CullingSep;

	public int  m_SetVersion;

	public SetSystemLoadFile	m_LoadFile;

	public string[] m_GroupList;
	/// <summary>
	/// Filled by AddGroup and null until the first group arrives. Every method reading it returns
	/// early or finds nothing while it is null.
	/// </summary>
	private List<SetObjGroup> m_GroupObjectList = null;
	private List<SetObjCollider> m_ColliObjectList = null;

	public long		m_ID;

	public int m_setNum;

	private class CMakeChildDat {
	    public int	m_IDLow;
	    public int  m_IDHigh;
	    public CMakeChildDat() {}
	};
	private List<CMakeChildDat> m_ChildDatList = null;
	public int m_ChildMakeNum = 0;
	public int m_ChildMakeMax = 4;

	void Start () {
	}
	
	// Update is called once per frame
    void Update() {
	    GroupCulling();
	    ExecChildMakeAsync();
    }

	/// <summary>
	/// Both calls forward to m_LoadFile, so the loader must have linked itself first. The buffer
	/// object is only set by the loader's LoadBuff path.
	/// </summary>
	public SetFileBuff GetFileBuff() {
		return m_LoadFile.GetFileBuff();
	}

	public SetBuffToObject GetBuffObject() {
		return m_LoadFile.GetBuffObject();
	}

	public void ColliGroupDisable() {
	    if (m_ColliObjectList == null) { return; }
	    foreach (SetObjCollider colli in m_ColliObjectList) {
	        colli.StartupGroup();
	    }
	}

	public void InfPopGroupDisable() {
	    if (m_GroupObjectList == null) { return; }
	    foreach (SetObjGroup group in m_GroupObjectList) {
	        group.GroupDisable();
	    }
	}
	/// <summary>
	/// Builds children only for groups not flagged m_StartDisable whose GameObject is still active
	/// after the disable passes. It goes through the buffer object, so it needs the LoadBuff path.
	/// </summary>
	public void StartUpGroupMake() {
	    if (m_GroupObjectList == null) { return; }
	    foreach (SetObjGroup group in m_GroupObjectList) {
	        if (group.m_StartDisable) { continue; }
	        if (group.gameObject.activeSelf == true) {
                GetBuffObject().MakeGroupChild(group.m_SetIDLow, group.m_SetIDHigh);
	        }
	    }
	}

    public void GroupEnable(string group) {
        SetObjGroup g = GetGroupClass(group);
        if (g != null) {
            g.gameObject.SetActive(true);
            g.m_Enable = true;
        }
    }
	public void GroupDisable(string group) {
        SetObjGroup g = GetGroupClass(group);
        if (g != null)
        {
            g.gameObject.SetActive(false);
            g.m_Enable = false;
        }
    }
	public void GroupClose(string group) {
	    SetObjGroup g = GetGroupClass(group);
	    if (g != null) {
	        g.Close();
	    }
	}
	
	/// <summary>
	/// Setting m_collision_active makes GroupCulling skip this group, so culling will not
	/// reactivate it while the flag stays set.
	/// </summary>
	public void CollisionGroupDisable(string group) {
	    SetObjGroup g = GetGroupClass(group);
        //衝突判定中はアクティブでもマネージトで非アクティブにする
        if (g != null)
        {
            g.gameObject.SetActive(false);
            g.m_Enable = false;
            g.m_collision_active = true;
        }
	}

	/// <summary>
	/// The first call builds the children through ChileMake, and later calls only mark the group
	/// enabled. Either way, the GameObject ends up active.
	/// </summary>
	public void GroupChildMake(string group) {
	    SetObjGroup g = GetGroupClass(group);
	    if (g != null) {
	        if (g.ChildMake == false) {
	            g.ChileMake();
	            g.gameObject.SetActive(true);
	        } else {
	            g.m_Enable = true;
	            g.gameObject.SetActive(true);
	        }
	    }
	}

	public GameObject GetGroup(string group) {
	    GameObject go = null;
	    SetObjGroup g = GetGroupClass(group);
	    if (g != null) { go = g.gameObject; }
	    return go;
	}

    /// <summary>
    /// In play mode it searches only groups registered with AddGroup; in the editor it scans child
    /// components, including inactive ones. Returns the first group whose m_GroupID equals the
    /// name, or null.
    /// </summary>
    public SetObjGroup GetGroupClass(string group) {
        SetObjGroup g = null;
        if (Application.isPlaying == true) {
            if (m_GroupObjectList == null) { return g; }
            foreach (SetObjGroup grp in m_GroupObjectList) {
                if (grp.m_GroupID.CompareTo(group) == 0) {
                    g = grp;
                    break;
                }
            }
        } else {
            SetObjGroup[] groups = this.gameObject.GetComponentsInChildren<SetObjGroup>(true);
            foreach (SetObjGroup grp in groups) {
                if (grp.m_GroupID.CompareTo(group) == 0) {
                    g = grp;
                    break;
                }
            }
        }
	    return g;
	}

    //グループクラスからそのオブジェクトのセットオブジェクトのクラスを取得する
	public SetObject GetSetObjectClass(string group, string objname) {
	    SetObject sObj = null;
	    SetObjGroup g = GetGroupClass(group);
	    if (g != null) {
	        sObj = g.GetChildSetObject(objname);
	    }
	    return sObj;
	}

	/// <summary>
	/// Scans every child group, including inactive ones, and returns the first name whose ID pair
	/// matches both values, or an empty string.
	/// </summary>
	public string GetGroupName(int low, int high) {
	    string groupName = string.Empty;
	    SetObjGroup[] groups = this.gameObject.GetComponentsInChildren<SetObjGroup>(true);
	    foreach (SetObjGroup group in groups) {
	        if (group.m_SetIDLow == low && group.m_SetIDHigh == high) {
	            groupName = group.m_GroupID;
	            break;
	        }
	    }
	    return groupName;
	}

	/// <summary>
	/// The first pass finds the first index where both arrays hold the pair. The second pass runs
	/// only on a hit and stops at that same index. Example: after UpdateGroupList, (0, 0) maps to
	/// 0, the "none" slot, and a pair found nowhere gives -1.
	/// </summary>
	public int GetGroupSetIDIndex(int low, int high) {
	    int idx = -1;
	    int c = 0;
	    foreach (long lowID in m_GroupSetIDListLow) {
	        if (lowID == low && m_GroupSetIDListHigh[c] == high) {
	            idx = c;
	            break;
	        }
	        c++;
	    }
	    if (idx != -1) {
    	    c = 0;
    	    foreach (long highID in m_GroupSetIDListHigh) {
    	        if (highID == high && m_GroupSetIDListLow[c] == low) {
    	            idx = c;
    	            break;
    	        }
    	        c++;
    	    }
	    }
	    return idx;
	}
	// GroupList へのIDのインデックス取得
	public int GetGroupListIndex(string id) {
	    int idx = -1;
	    if (m_GroupList == null) { return idx; }
	    int c = 0;
	    foreach (string grp in m_GroupList) {
	        if (grp.CompareTo(id) == 0) {
	            idx = c;
	            break;
	        }
	        c++;
	    }
	    return idx;
	}

	public void UpdateGroupList() {
	    SetObjGroup[] groups = this.gameObject.GetComponentsInChildren<SetObjGroup>(true);
        // Slot 0 is a fixed "none" entry with IDs 0 and 0, so real groups start at index 1.
        int c = 1;
        m_GroupList = new string[groups.Length + 1];
        m_GroupSetIDListLow = new int[groups.Length + 1];
        m_GroupSetIDListHigh = new int[groups.Length + 1];
        m_GroupList[0] = "none";
        m_GroupSetIDListLow[0] = 0;
        m_GroupSetIDListHigh[0] = 0;
        foreach (SetObjGroup group in groups) {
            m_GroupList[c] = group.m_GroupID;
            c++;
        }
        // Sorts only from index 1, so "none" stays first; for example, children "B" and "A" give
        // ["none", "A", "B"]. The ID arrays are then filled by looking up each sorted name, which
        // keeps them aligned with the names.
        System.Array.Sort(m_GroupList, 1, m_GroupList.Length-1);
        for (c = 1; c < m_GroupList.Length; c++) {
            SetObjGroup setObj = GetGroup(m_GroupList[c]).GetComponent<SetObjGroup>();
            if (setObj == null) { continue; }
            m_GroupSetIDListLow[c] = setObj.m_SetIDLow;
            m_GroupSetIDListHigh[c] = setObj.m_SetIDHigh;
        }
	}

	public void LoadCollisionList() {
	    if (m_ColliObjectList == null) { return; }
	    foreach (SetObjCollider colli in m_ColliObjectList) {
	        colli.Load(this);
	    }
	}

	public void AddGroup(SetObjGroup g) {
	    if (g == null) { return; }
	    if (m_GroupObjectList == null) { m_GroupObjectList = new List<SetObjGroup>(); }
	    m_GroupObjectList.Add(g);
	}

	public void AddCollider(SetObjCollider colli) {
	    if (colli == null) { return; }
        if (m_ColliObjectList == null) { m_ColliObjectList = new List<SetObjCollider>();}
        m_ColliObjectList.Add(colli);
	}

	/// <summary>
	/// Groups with culling off, under collision control, or start-disabled and not enabled are left
	/// untouched. A culling flag of 2 forces a group active. The rest are active exactly when
	/// IsCullingDis returns true for the main camera.
	/// </summary>
	void GroupCulling() {
	    if (m_GroupObjectList == null) { return; }

	    foreach (SetObjGroup group in m_GroupObjectList) {
	        if (group.CullEnable == false) { continue; }
	        if (group.m_collision_active == true) { continue; }
            if (group.Enable == false &&  group.m_StartDisable == true) { continue; }
	        if (group.m_CullingFlg == 2) {
	            //手動操作の場合は無条件でアクティブ状態
	            group.gameObject.SetActive(true);
	            continue;
	        }
	        if (group.IsCullingDis(CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main)) == true) {
	            group.gameObject.SetActive(true);
	        } else {
	            group.gameObject.SetActive(false);
	        }
	    }
	}
    
	void ReqMakeChiled(int low, int high) {
        if (m_ChildDatList == null) { m_ChildDatList = new List<CMakeChildDat>(); }
        CMakeChildDat dat = new CMakeChildDat();
        dat.m_IDLow = low;
        dat.m_IDHigh = high;
        m_ChildDatList.Add(dat);
	}

	void ExecChildMakeAsync() {
	}

}
