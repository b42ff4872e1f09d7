// Stand-in for the iOS share sheet (UIActivityViewController) plug-in: sharing is offered, and the
// sheet reports itself finished as soon as it is opened (nothing is sent anywhere).
using UnityEngine;

public static class CustomActivity {
	private static bool s_Finish;

	public static bool CheckUIActivityClass() { return true; }

	public static void SendActivityText(string text) {
		Debug.Log("[Share] " + text);
		s_Finish = true;
	}

	public static bool ActivityFinish() { return s_Finish; }
}
