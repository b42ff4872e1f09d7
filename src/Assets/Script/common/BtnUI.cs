using UnityEngine;

/// <summary>
/// Marker read by BtnUtil from the raycast hit. Depth must match the BtnUtil's depth for the hit to
/// count.
/// </summary>
public class BtnUI : MonoBehaviour {
	public int BtnIndex{ get; set; }
	public int Depth{ get; set; }
	//---------------------------------------
	// Use this for initialization
	//---------------------------------------
	void Start () {
	}
	//---------------------------------------
	// Update is called once per frame
	//---------------------------------------
	void Update () {
	}
}
