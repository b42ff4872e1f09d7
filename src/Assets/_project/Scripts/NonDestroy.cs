/*
 * Keeps the first object carrying this component across scene loads and destroys any later
 * duplicate.
 */
using UnityEngine;

public class NonDestroy : MonoBehaviour {
	
	private static NonDestroy instance = null;

    void Awake () {
		if( instance == null){
			instance = gameObject.GetComponent<NonDestroy>();
			DontDestroyOnLoad(gameObject);
		}
		else{
			Destroy( gameObject );
		}
    }
}
