// Stand-in for the ad network behind AdMgr. No ad is ever filled: an interstitial shows nothing
// and is ended at once, the banner shows nothing, and a reward ad closes at once having earned no
// points (the point server is never reached, so every point query ends with nothing).
using UnityEngine;

public static class AdMgr {
	private static bool s_InterstitalEnd = false;
	private static bool s_RewordClose = false;
	private static bool s_RewordPoint = false;

	public static void Interstital() {
		Debug.Log("[AdMgr] interstitial: no ad");
		s_InterstitalEnd = true;
	}

	public static void InterstitalDraw() { }

	public static bool IsInterstitalEnd() { return s_InterstitalEnd; }

	// バナー
	public static void AdBanner() { Debug.Log("[AdMgr] banner: no ad"); }

	public static void AdBannerClose() { }

	// 広告削除の購入後
	public static void AdDelete() { Debug.Log("[AdMgr] ads removed"); }

	// リワード広告: 埋まらないのですぐ閉じ、ポイントは付かない
	public static void RewordAd() {
		Debug.Log("[AdMgr] reward ad: no ad");
		s_RewordClose = true;
		s_RewordPoint = true;
	}

	public static bool IsRewordCloseSeq() { return true; }

	public static bool IsRewordClose() { return s_RewordClose; }

	// ポイントの問い合わせ
	public static void GetRewordRequest(int kind) { s_RewordPoint = true; }

	public static bool IsRewordPointCheck() { return false; }

	public static bool IsRewordPoint() { return s_RewordPoint; }

	public static bool IsRewordPointGet() { return false; }

	public static int GetRewordPoints() { return 0; }

	public static void RewordClr() {
		s_RewordClose = false;
		s_RewordPoint = false;
	}
}
