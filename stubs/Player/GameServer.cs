// Stand-in for the game's web server: an HttpListener on 127.0.0.1 at a free port. Every request is
// shown ("server: METHOD /path?query [form fields]") and answered with a small plain-text page that
// names the path and parameters in the key=value&... form the game's downloads read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine.StandIn;

public class GameServer
{
	HttpListener listener;
	Thread thread;
	int busy;

	public int Port { get; private set; }

	/// <summary>The base the game's ServerExamination.BaseURL is set to.</summary>
	public string Url { get { return "http://127.0.0.1:" + Port + "/hotel/"; } }

	/// <summary>Requests being answered right now.</summary>
	public bool Busy { get { return Thread.VolatileRead(ref busy) > 0; } }

	readonly List<string> served = new List<string>();

	/// <summary>True once a request for this URL's path and query was answered (each answer counts once).</summary>
	public bool TakeServed(string url)
	{
		Uri uri;
		if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
			return true;
		string key = Uri.UnescapeDataString(uri.PathAndQuery);
		lock (served)
			return served.Remove(key);
	}

	public void Start()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();

		listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
		thread.Start();
	}

	public void Stop()
	{
		if (listener == null)
			return;
		try { listener.Stop(); listener.Close(); } catch (Exception) { }
		listener = null;
	}

	void Serve()
	{
		var l = listener;
		while (l != null && l.IsListening)
		{
			HttpListenerContext context;
			try { context = l.GetContext(); }
			catch (Exception) { return; }
			Interlocked.Increment(ref busy);
			try { Answer(context); }
			catch (Exception) { }
			finally { Interlocked.Decrement(ref busy); }
		}
	}

	void Answer(HttpListenerContext context)
	{
		var request = context.Request;
		var fields = new List<KeyValuePair<string, string>>();
		string body = string.Empty;
		if (request.HasEntityBody)
		{
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			if (request.ContentType == null || request.ContentType.StartsWith("application/x-www-form-urlencoded"))
				fields.AddRange(Parse(body));
		}
		string line = "server: " + request.HttpMethod + " " + request.Url.PathAndQuery;
		if (fields.Count > 0)
		{
			var parts = new List<string>();
			foreach (var f in fields)
				parts.Add(f.Key + "=" + f.Value);
			line += " [" + string.Join(" ", parts.ToArray()) + "]";
		}
		else if (body.Length > 0)
			line += " [" + body.Length + " bytes]";
		Host.Say(line);
		lock (served)
			served.Add(Uri.UnescapeDataString(request.Url.PathAndQuery));

		var page = new StringBuilder("path=" + request.Url.AbsolutePath);
		foreach (var p in Parse(request.Url.Query.TrimStart('?')))
			page.Append("&" + p.Key + "=" + p.Value);
		foreach (var f in fields)
			page.Append("&" + f.Key + "=" + f.Value);

		var bytes = Encoding.UTF8.GetBytes(page.ToString());
		var response = context.Response;
		response.ContentType = "text/plain; charset=utf-8";
		response.ContentLength64 = bytes.Length;
		response.OutputStream.Write(bytes, 0, bytes.Length);
		response.OutputStream.Close();
	}

	static IEnumerable<KeyValuePair<string, string>> Parse(string text)
	{
		foreach (var pair in text.Split('&'))
		{
			if (pair.Length == 0)
				continue;
			int eq = pair.IndexOf('=');
			string key = eq < 0 ? pair : pair.Substring(0, eq);
			string value = eq < 0 ? string.Empty : pair.Substring(eq + 1);
			yield return new KeyValuePair<string, string>(Uri.UnescapeDataString(key.Replace('+', ' ')),
				Uri.UnescapeDataString(value.Replace('+', ' ')));
		}
	}
}
