/*
 * A trigger volume that, when an object with a Player component enters, enables, disables or
 * closes the groups in m_GroupIDList through SetSystemLeader, as chosen by m_CollisionStartup.
 * Groups are kept both as names and as low/high set ID pairs. Save turns the pairs into names,
 * while Load and SetIDInit turn names back into indices and pairs. Load needs m_GroupIDIndex and
 * m_GroupIDList to hold at least m_GroupNum entries.
 */
using System;
using UnityEngine;

public class SetObjCollider : SetObject {
	public enum emCollisionType {
		TYPE_BOX,
		TYPE_SPHERE,
		TYPE_CAPSUL,
	};

	/// <summary>
	/// SCRIPT has no case in OnTriggerEnter, so an entry only sets m_GroupSetting.
	/// </summary>
	public enum COLLISTARTUP {
		ENABLE,
		DISABLE,
		CLOSE,
		SCRIPT,
	};

	public int 				m_Collision;
	public int 				m_CollisionStartup;
	public int				m_GroupNum;
	public string[]			m_GroupIDList;
	public int[]			m_GroupSetIDLow;
	public int[]			m_GroupSetIDHigh;
	public int[]			m_GroupIDIndex;

	public int[]			m_GroupSetIDLowBuff;
	public int[]			m_GroupSetIDHighBuff;

	public bool				m_GroupSetting;
	public string 			m_ScriptKey = string.Empty;

	/// <summary>
	/// Sets up one empty group slot, with every group array sized to m_GroupNum.
	/// </summary>
	public void EditorInit() {
		m_GroupNum			= 1;
		m_CollisionStartup	= 0;
		m_ScriptKey			= string.Empty;
		m_GroupIDList		= new string[m_GroupNum];
		m_GroupIDIndex		= new int[m_GroupNum];
		m_GroupSetIDLow		= new int[m_GroupNum];
		m_GroupSetIDHigh	= new int[m_GroupNum];
		m_GroupSetIDLowBuff			= new int[m_GroupNum];
		m_GroupSetIDHighBuff		= new int[m_GroupNum];
	}

	public void Save() {
		SetSystemLeader leader			= GetLeaderEditor();
		if( leader != null ) {
			if( m_GroupIDList == null ) {
				m_GroupIDList = new string[m_GroupNum];
			}
			// Each slot's name is looked up from its ID pair. An error is logged only when both
			// halves are nonzero and the lookup returns an empty name.
			for( int i = 0; i < m_GroupNum; i++ ) {
				if(( m_GroupSetIDLow != null )&&( m_GroupSetIDHigh != null )) {
					m_GroupIDList[i] = leader.GetGroupName(m_GroupSetIDLow[i],m_GroupSetIDHigh[i]);
					if( (m_GroupSetIDLow[i] != 0)&&(m_GroupSetIDHigh[i] != 0)&&(m_GroupIDList[i].CompareTo(string.Empty) == 0) ) {
						Debug.LogError("きちんと設定されていないグループが存在します : "+gameObject.name);
					}
				}
			}
		}
	}

	public void Load(SetSystemLeader leader) {
		if( leader != null ) {
			for( int i = 0; i < m_GroupNum; i++ ) {
				// A name the leader does not know returns a negative index, which falls back to
				// index 0.
				m_GroupIDIndex[i]  = leader.GetGroupListIndex(m_GroupIDList[i]);
				if( m_GroupIDIndex[i] < 0 ) {
					m_GroupIDIndex[i] = 0;
				}
			}
		}
		SetIDInit(leader);
	}

	void SetIDInit(SetSystemLeader leader) {
		if( leader == null ) {
			Debug.Log("SetSystemLeaderクラスが存在しません");
			return;
		}
		// The ID arrays are replaced here. Groups the leader cannot find get 0 for both halves.
		m_GroupSetIDLow		= new int[m_GroupNum];
		m_GroupSetIDHigh	= new int[m_GroupNum];

		for( int i = 0; i < m_GroupIDList.Length; ++i ) {
			GameObject group = leader.GetGroup(m_GroupIDList[i]);
			if( group != null ) {
				m_GroupSetIDLow[i]	= group.GetComponent<SetObjGroup>().m_SetIDLow;
				m_GroupSetIDHigh[i]	= group.GetComponent<SetObjGroup>().m_SetIDHigh;
			} else {
				m_GroupSetIDLow[i]	= 0;
				m_GroupSetIDHigh[i]	= 0;
			}
		}
	}

	public void SetIDtoGroupID() {
		SetSystemLeader leader = GetLeader();
		// Uses GetLeader, while Save uses GetLeaderEditor.
		for( int i = 0; i < m_GroupSetIDLow.Length; ++i) {
			m_GroupIDList[i] = leader.GetGroupName(m_GroupSetIDLow[i],m_GroupSetIDHigh[i]);
		}
	}

	public void GroupEnable() {
		SetSystemLeader leader = GetLeader();
		foreach( string id in m_GroupIDList ) {
			leader.GroupChildMake(id);
		}
	}

	public void GroupDisable() {
		SetSystemLeader leader = GetLeader();
		foreach( string id in m_GroupIDList ) {
			leader.GroupDisable(id);
		}
	}

	public void GroupClose() {
		SetSystemLeader leader = GetLeader();
		foreach( string id in m_GroupIDList ) {
			leader.GroupClose(id);
		}
	}

	public void StartupGroup() {
		// Only ENABLE acts at startup: its groups are passed to CollisionGroupDisable.
		if( m_CollisionStartup == (int)COLLISTARTUP.ENABLE ) {
			SetSystemLeader leader = GetLeader();
			foreach( string id in m_GroupIDList ) {
				leader.CollisionGroupDisable(id);
			}
		}
	}

	void Awake() {
		// Sets the type to collision and clears m_GroupSetting, which OnTriggerEnter sets.
		m_Type			 = (int)SetSystemMgr.SET_OBJTYPE.SET_COLLISION;
		m_GroupSetting	 = false;
	}

	void OnTriggerEnter(Collider other) {
		// Any collider whose object has a Player component triggers this, on every entry.
		if( other.gameObject.GetComponent<Player>() != null ) {
			switch( m_CollisionStartup ) {
			case (int)COLLISTARTUP.ENABLE:
				GroupEnable();
				break;
			case (int)COLLISTARTUP.DISABLE:
				GroupDisable();
				break;
			case (int)COLLISTARTUP.CLOSE:
				GroupClose();
				break;
			}
			m_GroupSetting = true;
		}
	}
}
