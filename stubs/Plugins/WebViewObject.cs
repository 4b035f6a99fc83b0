// Stand-in for unity-webview's WebViewObject (a web page shown over the game): no browser. It keeps the URL,
// the margins and whether it is shown, for the host to print; the host can pass on a message from the page.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;

	public bool IsInitialized { get; private set; }
	/// <summary>The page last loaded ("" for none).</summary>
	public string Url { get; private set; } = "";
	public bool IsVisible { get; private set; }
	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }

	/// <summary>The callback gets the messages that the page sends to the game.</summary>
	public void Init(Action<string> cb = null)
	{
		callback = cb;
		IsInitialized = true;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		MarginLeft = left;
		MarginTop = top;
		MarginRight = right;
		MarginBottom = bottom;
	}

	/// <summary>
	/// Only records the URL in this stub, unlike unity-webview, which loads the page in a native
	/// web view.
	/// </summary>
	public void LoadURL(string url)
	{
		Url = url ?? "";
	}

	public void SetVisibility(bool v)
	{
		IsVisible = v;
	}

	/// <summary>For the host: the page sends a message to the game (as a tapped link in the page does).</summary>
	public void SimulateMessage(string message)
	{
		if (callback != null)
		{
			callback(message);
		}
	}
}
