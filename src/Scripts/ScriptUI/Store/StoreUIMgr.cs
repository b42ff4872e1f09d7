/*
 * Creates the store prefab hidden in Start and, through On, shows it and has StoreUI open for the
 * caller type, UPGRADE 0 or STAGESEL 1.
 */
using UnityEngine;

public class StoreUIMgr : MonoBehaviour {

	public static StoreUIMgr instance;

	public GameObject storeprefab;

	private GameObject storeui;

	public static int UPGRADE = 0;
	public static int STAGESEL = 1;

	/// <summary>
	/// Relies on Awake for instance and on Start for storeui, so it must not be called before this
	/// object's Start.
	/// </summary>
	public static void On(int inui) {
		instance.storeui.SetActive(true);
		StoreUI.AutoRun(inui);
	}


	void Awake() {
		instance = gameObject.GetComponent<StoreUIMgr>();
    }

	// Use this for initialization
	void Start () {
		storeui = Instantiate(storeprefab) as GameObject;
		storeui.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
