// Stand-in for the gree unity-webview plug-in's WebViewObject (early API). There is no network here:
// a page it is asked to load never loads, so no page ever calls back.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour {
	public void Init(Action<string> cb) { }

	public void LoadURL(string url) { Debug.Log("[WebView] " + url + ": no network"); }

	public void SetMargins(int left, int top, int right, int bottom) { }

	public void SetVisibility(bool v) { }

	public void EvaluateJS(string js) { }
}
