// Stand-in for the web view plugin's WebViewObject: LoadURL/LoadURLWithData request the page from
// the server over HTTP on a worker, as a web view would; nothing is drawn. It reports through
// Host.Say "webview: NAME load URL", "... shown", "... hidden", "... margins L T R B". The player
// hands it what a tap inside the page would send with SendPageMessage.
using System;
using System.Net;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

public class WebViewObject : MonoBehaviour
{
	/// <summary>Page requests sent and not yet answered (the player waits for 0 before it shows the screen).</summary>
	public static int PendingLoads { get { return Volatile.Read(ref pending); } }
	static int pending;

	Action<string> callback;
	bool visible;

	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void LoadURL(string url)
	{
		Host.Say("webview: " + name + " load " + url);
		Interlocked.Increment(ref pending);
		ThreadPool.QueueUserWorkItem(_ => Request(url));
	}

	public void LoadURLWithData(string url)
	{
		LoadURL(url);
	}

	// ページを取りに行くだけ（表示はしない）。失敗はウェブビューのエラーページと同じく無視
	static void Request(string url)
	{
		try
		{
			var req = (HttpWebRequest)WebRequest.Create(url);
			req.Proxy = null;
			req.Timeout = 10000;
			using (var res = req.GetResponse())
			using (var s = res.GetResponseStream())
			{
				var buf = new byte[4096];
				while (s.Read(buf, 0, buf.Length) > 0) { }
			}
		}
		catch (Exception)
		{
		}
		finally
		{
			Interlocked.Decrement(ref pending);
		}
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Host.Say("webview: " + name + " margins " + left + " " + top + " " + right + " " + bottom);
	}

	public void SetVisibility(bool v)
	{
		if (visible == v) return;
		visible = v;
		Host.Say("webview: " + name + (v ? " shown" : " hidden"));
	}

	void OnDestroy()
	{
		// 破棄でネイティブのビューも消える
		if (visible)
		{
			visible = false;
			Host.Say("webview: " + name + " hidden");
		}
	}

	/// <summary>
	/// What a tap inside a page does: the message goes to the Init callback of the visible web view
	/// on the object of that name. False when there is no such web view.
	/// </summary>
	public static bool SendPageMessage(string gameObjectName, string message)
	{
		foreach (GameObject go in Host.SceneObjects)
		{
			if (go == null || go.name != gameObjectName) continue;
			WebViewObject w = go.GetComponent<WebViewObject>();
			if (w != null && w.visible && w.callback != null)
			{
				w.callback(message);
				return true;
			}
		}
		return false;
	}
}
