/*
 * A breakable set object that instantiates a prefab as its child, hides it while
 * AsbSetLoadMgr.IsAsbFile holds during play, and culls it by camera distance each frame. It can
 * also spawn a drop object that receives copies of its work values.
 */
using System;
using UnityEngine;

public class SetObjBreak : SetObject {
	public int		m_ObjID;
	public int		m_DropID = 13;
	public int      m_DropType;
    public float    m_DropRate;
    public int      m_objpop_index;
    public int      m_itempop_index;
    public int      m_droppop_index;

	/// <summary>
	/// The setter writes m_TypeID too, so the type ID checked by IsAsbFile follows ObjID.
	/// </summary>
	public int		ObjID {
		get {
			return m_ObjID;
		}
		set {
			m_ObjID  = value;
			m_TypeID = value;
		}
	}

	void Start() {
	}

	void Update() {
		// While the state is WAIT, only LoadWait runs. Once loaded, culling is checked each frame
		// if CullEnable is set, and each culled frame adds one to SetSystemMgr's culling count.
		if( m_LoadState == LoadState.WAIT ) {
			LoadWait();
		} else {
			if( CullEnable ) {
				if(IsCullingDis(CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main))) {
					SetCulling(true);
					SetSystemMgr.CullingCount(1);
				} else {
					SetCulling(false);
				}
			}
		}
	}

	public void LoadPrefab(string prefab) {
		// An empty path returns without touching m_Object.
		if( prefab.CompareTo(string.Empty) == 0 ) {
			return;
		}
		m_Object = Instantiate(Resources.Load(prefab,typeof(GameObject))) as GameObject;
		InitObject();
	}

	bool InitObject() {
		if( m_Object == null ) {
			return false;
		}
		m_Object.transform.parent        = this.transform;
		m_Object.transform.localPosition = new Vector3(0,0,0);

		// Applies only in play mode and for type pairs IsAsbFile accepts. The prefab is hidden and
		// Update switches to LoadWait.
		if( Application.isPlaying && AsbSetLoadMgr.IsAsbFile(m_TypeID,m_Type) ) {
			m_Object.SetActive(false);
			m_LoadState = LoadState.WAIT;
		}

		return true;
	}

	public void DropMake() {
		// The drop is parented under m_Object, so a prefab must already be loaded. The work values
		// are copied before SetWork is called, so SetWork sees them.
		GameObject obj = new GameObject();
		obj.name = "Drop";
		SetObjObject comp     = obj.AddComponent<SetObjObject>();
		comp.m_Type   = (int)SetSystemMgr.SET_OBJTYPE.OBJ;
		comp.m_TypeID = m_DropID;
		comp.LoadPrefab(SetFileName.GetObjPath(Leader.GetFileBuff().GetObjPrefabFile(m_DropID)));
		obj.transform.parent              = m_Object.transform;
		// Places the drop half a unit above the object's origin.
		obj.transform.localPosition       = new Vector3(0,0.5f,0);
		comp.m_WorkInt1        = m_WorkInt1;
		comp.m_WorkInt2        = m_WorkInt2;
		comp.m_WorkInt3        = m_WorkInt3;
		comp.m_WorkInt4        = m_WorkInt4;
		comp.m_WorkInt5        = m_WorkInt5;
		comp.m_WorkInt6        = m_WorkInt6;
		comp.m_WorkFloat1      = m_WorkFloat1;
		comp.m_WorkFloat2      = m_WorkFloat2;
		comp.m_WorkFloat3      = m_WorkFloat3;
		comp.m_WorkFloat4      = m_WorkFloat4;
		comp.m_WorkFloat5      = m_WorkFloat5;
		comp.m_WorkFloat6      = m_WorkFloat6;
		comp.m_WorkString1     = m_WorkString1;
		comp.m_WorkString2     = m_WorkString2;
		comp.m_WorkString3     = m_WorkString3;
		comp.SetWork();
	}
}
