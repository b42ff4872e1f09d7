/*
 * Forwards each trigger entry to the one callback set by SetTrg; with none set, contacts are
 * ignored.
 */
using UnityEngine;

/// 敵の当たり判定 (当たったらデリゲートを呼ぶ)
public class MonsterColli : MonoBehaviour
{
	public delegate void MC_Trigger(Collider c);
	public delegate void MC_TriggerParam(Collider c, int param);

	MC_Trigger m_Trg = null;

	public void SetTrg(MC_Trigger trg)
	{
		m_Trg = trg;
	}

	void OnTriggerEnter(Collider c)
	{
		if( m_Trg != null ){
			m_Trg(c);
		}
	}
}
