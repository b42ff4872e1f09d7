/*
 * An enemy set object that instantiates its model as its child, either from a resource path or by
 * index into SetFileName.EnemyFileTest. Once loaded, it switches the model on or off by camera
 * distance each frame.
 */
using System;

using UnityEngine;

public class SetObjEnemy : SetObject {

	public int		m_EnemyNo;

	void Awake() {
		m_Type = (int)SetSystemMgr.SET_OBJTYPE.ENEMY;
		// Starts as DONE, so Update culls until InitObject switches the state to WAIT.
		m_LoadState = LoadState.DONE;
	}

	void Start() {
	}

	void Update() {
		if( m_LoadState == LoadState.WAIT ) {
			LoadWait();
		} else {
			if( CullEnable ) {
				if(IsCullingDis(CameraMgr.GetCameraGameObject(CameraMgr.eCamID.Main))) {
					// Culling here calls Active, where SetObjBreak calls SetCulling.
					Active(true);
					SetSystemMgr.CullingCount(1);
				} else {
					Active(false);
				}
			}
		}

	}

	public void LoadPrefab(string prefab) {
		if( prefab.CompareTo(string.Empty) == 0 ) {
			return;
		}
		m_Object = Instantiate(Resources.Load(prefab,typeof(GameObject))) as GameObject;
		InitObject();
	}

	public void LoadObject(int objno) {
		m_EnemyNo				= objno;
		// An index past the end of the table leaves m_Object as it was, and InitObject runs only
		// if m_Object is set.
		if( SetFileName.EnemyFileTest.Length > objno ) {
			string enemy_file	= SetFileName.EnemyFileTest[objno];
			m_Object			= Instantiate(Resources.Load(enemy_file,typeof(GameObject))) as GameObject;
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
