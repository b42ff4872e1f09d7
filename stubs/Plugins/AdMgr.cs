// Stand-in for the ad network behind AdMgr. No ad is ever filled: an interstitial shows nothing
// and is ended at once.
using UnityEngine;

public static class AdMgr {
	private static bool s_InterstitalEnd = false;

	public static void Interstital() {
		Debug.Log("[AdMgr] interstitial: no ad");
		s_InterstitalEnd = true;
	}

	public static void InterstitalDraw() { }

	public static bool IsInterstitalEnd() { return s_InterstitalEnd; }
}
