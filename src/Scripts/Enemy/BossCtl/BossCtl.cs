/*
 * Decides when a boss acts and which attack it uses. A gauge fills each frame, and when it reaches
 * 1 it resets and an action index is drawn. Further updates then pause until ReStart is called.
 * The caller reads GetActNo while IsAction is true, then calls ReStart.
 */
using UnityEngine;

public class BossCtl {
	float m_GaugeSpd = 0.5f;

	float	m_GaugeAdd = 0.1f;
	float	m_Gauge;

	bool	m_IsAct;

	int		m_ActionMax;
	int[]   m_ActTbl;

	int		m_ActionCnt = 2;

	int		m_ExeNo;

	public enum eChara {
		JASHIN,		// 邪神 (ハンドプレス、目ビーム、岩投げ)
	}

	static readonly int[] m_CharaActTbl = { 3 };	// キャラごとのアクション数

	public BossCtl( eChara chara ) : this( m_CharaActTbl[(int)chara] ) {
	}

	public BossCtl( int actnum ) {
		m_ExeNo   = -1;

		m_Gauge	  =	0;
		m_ActionMax = actnum;

		m_ActTbl = new int[m_ActionMax];

		m_IsAct   = false;
	}

	public void SetSpd( float spd ) {
		m_GaugeSpd = spd;
	}
/// <summary>
/// 更新
/// </summary>
	public void Update() {
		if( m_IsAct ) {
			return;
		}
		
		// At the default speed of 0.5 per second, the gauge fills from 0 in two seconds.
		m_Gauge += m_GaugeSpd * Time.deltaTime;

		if( m_Gauge >= 1.0f ) {
			m_Gauge = 0;
			SetAction();
		}
	}
/// <summary>
/// 再開
/// </summary>
	public void ReStart() {
		m_IsAct = false;
	}
/// <summary>
/// アクション中かどうか
/// </summary>
/// <returns>true/false</returns>
	public bool IsAction() {

		if( PlayerMgr.IsDead() ) {
			return false;
		}
		
		return m_IsAct;
	}

	public int GetActNo() {
		return m_ExeNo;
	}
/// <summary>
/// ゲージ追加
/// </summary>
	public void AddGauge() {
		m_Gauge += m_GaugeAdd;
	}
/// <summary>
/// 攻撃NO変更
/// </summary>
/// <param name="max">Max.</param>
	public void ChangeActMax( int max ) {
		m_ActionMax = max;
	}

	private void SetAction() {
		m_IsAct = true;

		int a = Random.Range(0,m_ActionMax);

		// An index already drawn m_ActionCnt times is redrawn, and the reset below clears it
		// afterwards. With only one action there is nothing else to draw, so the check is skipped.
		if( m_ActionMax > 1 ) {
			while( m_ActTbl[a] >= m_ActionCnt ){
				a = Random.Range(0,m_ActionMax);
			}
		}

		for( int i = 0; i < m_ActionMax; i++ ) {
			if( m_ActTbl[i] >= m_ActionCnt ) {
				m_ActTbl[i] = 0;
			}
		}

		m_ActTbl[a]++;

		m_ExeNo = a;
	}


}
