// Stands in for the unity-webview plug-in's WebViewObject: keeps the URL it was told to load; ReceivePageMessage plays the page sending a message.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public delegate void Callback(string msg);

	Callback _callback;

	// The URL the web view was told to load.
	public string url { get; private set; }

	public void Init(Callback cb = null, bool transparent = false, string ua = "", Callback err = null, Callback ld = null, bool enableWKWebView = false)
	{
		_callback = cb;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
	}

	public void SetVisibility(bool v)
	{
	}

	public void ShowTodayToggle(bool v)
	{
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}

	// The page sends a message to the game (what its script posts to Unity).
	public void ReceivePageMessage(string msg)
	{
		if (_callback != null) _callback(msg);
	}
}
