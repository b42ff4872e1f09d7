/*
 * Moves an arrow 60 units per second along its facing, turning each frame toward the locked
 * target's collider center and sticking to it once within one frame's step; 3 seconds after it is
 * made it is destroyed, flying or stuck.
 */
using UnityEngine;

/// 矢 (ターゲットへ飛んで刺さる、ターゲットが無ければまっすぐ飛ぶ)
public class Sonic : MonoBehaviour {

	const float SPEED    = 60.0f;			///< 飛ぶ速さ (毎秒)
	const float LIFE_TIM = 3.0f;			///< 消えるまでの時間

	public bool Kaburaya = false;			///< 鏑矢
	private GameObject m_Target = null;		///< ロックオンしたコライダー
	private bool m_Mov = true;				///< 飛んでいる
	private float m_Tim = 0.0f;

	public GameObject GetTraget(){
		return m_Target;
	}

	public void SetTarget(GameObject target){
		m_Target = target;
	}

	public void Delete(){
		Destroy(gameObject);
	}

	public void MovDisable(){
		m_Mov = false;
	}

	void Update(){
		m_Tim += Time.deltaTime;
		if( m_Tim >= LIFE_TIM ){
			Delete();
			return;
		}
		if( !m_Mov ){
			return;
		}

		float step = SPEED * Time.deltaTime;
		if( m_Target != null ){
			Vector3 pos = m_Target.collider.bounds.center;
			// Snapping when the distance fits in one step keeps the arrow from overshooting; at 60
			// fps the step is 1 unit.
			if( Vector3.Distance(transform.position, pos) <= step ){
				// 刺さる
				transform.position = pos;
				transform.parent = m_Target.transform;
				m_Mov = false;
				return;
			}
			transform.LookAt(pos);
		}
		transform.Translate(0, 0, step);
	}
}
