using UnityEngine;

public class TitleAd : MonoBehaviour {

	// Use this for initialization
	void Start () {
		BackUp.Load();

		// The interstitial shows only without the ad purchase and when the title ad flag is on.
		if ( !GameGlobal.AdPurchace && GameGlobal.TitleInterstitalAd ) {
			AdMgr.Interstital();
		}
		else {
			Application.LoadLevel( "Title" );
		}
	}
	
	// Update is called once per frame
	void Update () {
		if ( AdMgr.IsInterstitalEnd() ) {
			Application.LoadLevel( "Title" );
		}
	}
}
