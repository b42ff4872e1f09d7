/*
 * A set object that carries one prefab instance as m_Object: LoadPrefab loads it by resource path,
 * LoadObject by index into SetFileName.ObjFileTest, and both parent it at this object's origin.
 * When AsbSetLoadMgr.IsAsbFile is true for m_TypeID and m_Type, the instance is hidden and the
 * state becomes WAIT, so Update calls LoadWait each frame; otherwise Update toggles culling
 * against the main camera when CullEnable is set.
 */
using System;
using UnityEngine;

public class SetObjObject : SetObject {

	public int		m_ObjectNo;

	void Awake() {
		m_Type = (int)SetSystemMgr.SET_OBJTYPE.OBJ;
		m_LoadState = LoadState.DONE;
	}

	void Update() {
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
		// An empty path loads nothing and leaves m_Object unset.
		if( prefab.CompareTo(string.Empty) == 0 ) {
			return;
		}
		m_Object = Instantiate(Resources.Load(prefab,typeof(GameObject))) as GameObject;
		InitObject();
	}

	public void LoadObject(int objno) {
		m_ObjectNo				= objno;
		if( SetFileName.ObjFileTest.Length > objno ) {
			string obj_file		= SetFileName.ObjFileTest[objno];
			m_Object			= Instantiate(Resources.Load(obj_file,typeof(GameObject))) as GameObject;
		}
		if( m_Object != null ) {
			InitObject();
		}
	}

	bool InitObject() {
		if( m_Object == null ) {
			return false;
		}
		m_Object.transform.parent        = this.transform;
		m_Object.transform.localPosition = new Vector3(0,0,0);

		if( Application.isPlaying && AsbSetLoadMgr.IsAsbFile(m_TypeID,m_Type) ) {
			m_Object.SetActive(false);
			m_LoadState = LoadState.WAIT;
		}

		return true;
	}
}
