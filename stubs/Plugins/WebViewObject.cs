// Stand-in for the WebView plug-in's WebViewObject (no browser here): keeps the callback, margins, URL and visibility.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public Action<string> callback;
	public int gravity, marginLeft, marginTop, marginRight, marginBottom;
	public string url;
	public bool visibility;

	public void Init(Action<string> cb, int gravity) { callback = cb; this.gravity = gravity; }
	public void SetMargins(int left, int top, int right, int bottom) { marginLeft = left; marginTop = top; marginRight = right; marginBottom = bottom; }
	public void LoadURL(string url) { this.url = url; }
	public void SetVisibility(bool v) { visibility = v; }
	public void EvaluateJS(string js) { }
}
