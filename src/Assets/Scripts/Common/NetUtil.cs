/*
 * True unless Unity reports no network path, either mobile data or local network.
 */
using UnityEngine;

/// ネットワーク
public static class NetUtil {
	/// ネットワークにつながっているか
	public static bool IsNetAvailable(){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
