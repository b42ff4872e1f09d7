/*
 * A set object that owns a group of children: ChileMake asks the leader's SetBuffToObject to build
 * the children in the group's set ID range and marks the group made and enabled. Each child
 * reported through AddChildList is kept in m_ChildList and, when a SetInfPop component is present,
 * also handed to it for repopping. GroupDisable holds a GTYPE_INFPOP group inactive until it
 * starts, and Close shuts down and destroys each remaining child before disabling the group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グループ 子供はグループが開始された時に作る
/// </summary>
public class SetObjGroup : SetObject {
	public enum emGroupType {
		GTYPE_INSTANT,		// インスタント
		GTYPE_INFPOP,		// インファイトポップ
		GTYPE_APPEND,		// アペンド
		GTYPE_UPDOWNPOP,	// 入れ替わりポップ
		GTYPE_JUNKPOP,		// 巡回ポップ
	};

	public enum GROUP_TYPE {
		INSTANT,
		INF_POP,
	};

	public string			m_Comment = string.Empty;
	public bool				m_Stay;
	/// <summary>
	/// Holds an emGroupType value as an int; GroupDisable compares it with GTYPE_INFPOP.
	/// </summary>
	public int				m_GroupType;
	public bool				m_Enable = true;
	public bool				m_StartDisable;			// 開始時に子供を作らない
	public bool				m_NoLoadFlg;
	public bool				m_StartSEDisable;
	public int				m_PutType;
	public float			m_PutIntr;
	public int				m_ChildNum;

	// インフポップ
	public int				m_popregmax;			// リポップスポットの最大
	public int				m_poptrg;				// リポップさせるアイテムの(X)人倒したら
	public int				m_popmax;				// リポップする回数
	public float			m_popputtim;			// リポップまでの時間
	public int				m_popendtype;			// 終了タイプ 1:倒した数 2:時間
	public int				m_popendcount;			// 終了する倒した数
	public float			m_popendsecond;			// 終了時間（秒）
	public string			m_popendscriptkey;
	public int				m_popendtrgtype;		// 終了用トリガータイプ
	public int				m_popendlvsetidnum;		// 終了トリガー登録数
	public int[]			m_popendlvsetidlow;
	public int[]			m_popendlvsetidhigh;
	public int[]			m_popendtrgIndex;
	public string[]			m_popendlabel;

	public List<SetObject>	m_ChildList = new List<SetObject>();	// 作った子供

	bool					m_ChildMake = false;

	public bool Enable {
		get { return m_Enable; }
		set { m_Enable = value; }
	}
	public bool ChildMake { get { return m_ChildMake; } }
	public bool StartSEDisable { get { return m_StartSEDisable; } }
	public int EnemyAtkNum { get; set; }			// 同時に攻撃する敵の数
	public float EnemyAtkIntr { get; set; }			// 攻撃の間隔

	//子供を作る
	public void ChileMake() {
		SetBuffToObject buffobj = GetLeader().GetBuffObject();
		if( buffobj != null ) {
			buffobj.MakeGroupChild(m_SetIDLow, m_SetIDHigh);
		}
		// Set even when the leader has no buff object and no children were made.
		m_ChildMake	= true;
		m_Enable	= true;
	}

	public void AddChildList(SetObject obj) {
		m_ChildList.Add(obj);
		SetInfPop pop = GetComponent<SetInfPop>();
		if( pop != null ) {
			pop.AddBase(obj);
		}
	}

	public SetObject GetChildSetObject(string name) {
		foreach( SetObject obj in m_ChildList ) {
			// Returns the first match in creation order; entries for destroyed children compare
			// equal to null and are skipped.
			if( obj != null && obj.gameObject.name.CompareTo(name) == 0 ) {
				return obj;
			}
		}
		return null;
	}

	//インフポップは開始されるまで止めておく
	public void GroupDisable() {
		if( m_GroupType == (int)emGroupType.GTYPE_INFPOP ) {
			m_Enable = false;
			gameObject.SetActive(false);
		}
	}

	//グループを終わらせる
	public void Close() {
		foreach( SetObject obj in m_ChildList ) {
			if( obj != null ) {
				obj.CallClose();
				// Entries stay in m_ChildList; once Unity has destroyed them they compare equal to
				// null, so the null checks skip them.
				Destroy(obj.gameObject);
			}
		}
		m_Enable = false;
		gameObject.SetActive(false);
	}
}
