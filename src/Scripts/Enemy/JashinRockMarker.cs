/*
 * Sets its local position to its horizontal forward times 3 each frame.
 */
using UnityEngine;

public class JashinRockMarker : MonoBehaviour {
	
	void LateUpdate () {
		Vector3 pos = Vector3.zero;
		Vector3 v = transform.forward;
		pos.x += (v.x * 3.0f);
		pos.z += (v.z * 3.0f);
		transform.localPosition = pos;
	}
}
