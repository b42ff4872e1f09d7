/*
 * Relays trigger entries of objects tagged "ya" to the callback from SetDelegate; without a
 * callback they are ignored.
 */
using UnityEngine;

public class MatoCol : MonoBehaviour {
	public delegate void ColTrg(Collider collider);
	ColTrg m_Func = null;

	public void SetDelegate(ColTrg func)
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
