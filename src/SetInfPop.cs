/*
 * Refills a group: each child reported through AddBase gets a saved inactive copy, and Update
 * watches the matching slot of the group's m_ChildList. When that child is gone or flagged dead,
 * the death is counted once and the slot's timer runs; after m_popputtim seconds a fresh copy
 * replaces it, unless the end condition is met or m_popmax repops have happened.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// インフポップ グループの子供が倒されたら終了条件までリポップする
/// </summary>
public class SetInfPop : MonoBehaviour {
	SetObjGroup			m_Group;
	List<GameObject>	m_Base = new List<GameObject>();	// リポップ元 (作られた時の子供の複製)
	List<float>			m_Wait = new List<float>();			// 倒されてからの時間 (生きている時は-1)
	int					m_DeadNum = 0;						// 倒された数
	int					m_PopNum = 0;						// リポップした回数
	float				m_Tim = 0.0f;						// 開始してからの時間

	void Awake() {
		m_Group = GetComponent<SetObjGroup>();
	}

	//作られた子供を動き出す前に複製しておく
	public void AddBase(SetObject obj) {
		GameObject go = obj.gameObject;
		bool active = go.activeSelf;
		// Deactivating before Instantiate makes the copy start inactive, so it does not run until
		// RePop; the original's state is then restored.
		go.SetActive(false);
		GameObject copy = Instantiate(go) as GameObject;
		go.SetActive(active);
		copy.name = go.name;
		copy.transform.parent = this.transform;
		m_Base.Add(copy);
		m_Wait.Add(-1.0f);
	}

	void Update() {
		m_Tim += Time.deltaTime;
		for( int i = 0; i < m_Base.Count; i++ ) {
			// Index i pairs m_Base with m_ChildList because AddChildList adds to both in the same
			// order.
			SetObject obj = m_Group.m_ChildList[i];
			if( obj != null && !obj.m_dead ) {
				continue;
			}
			if( m_Wait[i] < 0.0f ) {
				m_Wait[i] = 0.0f;
				m_DeadNum++;
			}
			m_Wait[i] += Time.deltaTime;
			if( !IsEnd() && m_PopNum < m_Group.m_popmax && m_Wait[i] >= m_Group.m_popputtim ) {
				RePop(i);
			}
		}
	}

	//終了条件
	bool IsEnd() {
		switch( m_Group.m_popendtype ) {
		case 1:
			return m_DeadNum >= m_Group.m_popendcount;
		case 2:
			return m_Tim >= m_Group.m_popendsecond;
		}
		return false;
	}

	void RePop(int i) {
		GameObject go = Instantiate(m_Base[i]) as GameObject;
		go.name = m_Base[i].name;
		go.transform.parent = this.transform;
		SetObject obj = go.GetComponent<SetObject>();
		obj.Leader = m_Group.GetLeader();
		obj.Group = m_Group;
		obj.SetWork();
		go.SetActive(true);
		m_Group.m_ChildList[i] = obj;
		m_Wait[i] = -1.0f;
		m_PopNum++;
	}
}
