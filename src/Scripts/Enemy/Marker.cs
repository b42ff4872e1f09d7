/*
 * Calls the callback from SetDelegate with each entering collider tagged "ya"; other tags, or no
 * callback, do nothing.
 */
using UnityEngine;

/// マーカーの当たり判定 (矢が当たったらデリゲートを呼ぶ)
public class Marker : MonoBehaviour {
	public delegate void Trigger(Collider collider);
	Trigger m_Func = null;

	public void SetDelegate(Trigger func)
	{
		m_Func = func;
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag.CompareTo("ya") == 0)
		{
			if( m_Func != null ) {
				m_Func(collider);
			}
		}
	}
}
