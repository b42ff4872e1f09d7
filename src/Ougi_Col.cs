/*
 * Collider relay for Ougi. Its collider starts disabled until Ougi calls ColliOn, and only a
 * "ya"-tagged Sonic arrow whose target is this object is passed to the callback.
 */
using UnityEngine;

public class Ougi_Col : MonoBehaviour {
	public delegate void ColTrg(Collider collider);
	ColTrg m_Func = null;

	public void SetDelegate(ColTrg func)
	{
		m_Func = func;
	}

	void Start()
	{
		Collider col = this.gameObject.GetComponent<Collider>();
		col.enabled = false;
	}

	public void ColliOn()
	{
		Collider col = this.gameObject.GetComponent<Collider>();
		col.enabled = true;
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.gameObject.tag.CompareTo("ya") == 0)
		{
			Sonic sonic = collider.gameObject.GetComponent<Sonic>();
			if( sonic != null )
			{
				if( sonic.GetTraget() == this.gameObject )
				{
					if( m_Func != null ) {
						m_Func(collider);
					}
				}
			}
		}
	}
}
