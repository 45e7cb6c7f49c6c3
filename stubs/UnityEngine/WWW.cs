// Stand-in for the Unity engine's WWW and WWWForm: real HTTP on a worker thread (isDone when it
// ends, error text on failure or an HTTP error status, relative URLs fail). A coroutine that
// yields a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	// Posted as application/x-www-form-urlencoded.
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		/// <summary>
		/// The encoding argument is ignored here and the value is always sent as UTF-8, unlike
		/// Unity, which encodes the value with the given encoding.
		/// </summary>
		public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		internal byte[] Data()
		{
			var sb = new StringBuilder();
			foreach (var f in fields)
			{
				if (sb.Length > 0) sb.Append('&');
				sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
			}
			return new UTF8Encoding(false).GetBytes(sb.ToString());
		}
	}

	public class WWW : IDisposable
	{
		const int TimeoutMilliseconds = 30000;
		readonly ManualResetEvent finished = new ManualResetEvent(false);
		volatile bool done;
		string m_Error;
		byte[] m_Bytes = new byte[0];

		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, WWWForm form) : this(url, form.Data()) { }
		WWW(string url, byte[] postData)
		{
			Uri uri;
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				m_Error = "Couldn't resolve host name (malformed URL: " + url + ")";
				Finish();
				return;
			}
			var t = new Thread(() => Fetch(uri, postData));
			t.IsBackground = true;
			t.Start();
		}

		void Fetch(Uri uri, byte[] postData)
		{
			try
			{
				var req = (HttpWebRequest)WebRequest.Create(uri);
				req.Timeout = TimeoutMilliseconds;
				req.Proxy = null;
				req.Method = postData != null ? "POST" : "GET";
				if (postData != null)
				{
					req.ContentType = "application/x-www-form-urlencoded";
					req.ContentLength = postData.Length;
					using (var s = req.GetRequestStream()) s.Write(postData, 0, postData.Length);
				}
				WebResponse resp;
				try { resp = req.GetResponse(); }
				catch (WebException e)
				{
					if (e.Response == null) throw;
					resp = e.Response;
					var hr = (HttpWebResponse)resp;
					m_Error = (int)hr.StatusCode + " " + hr.StatusDescription;
				}
				using (resp)
				{
					var ms = new MemoryStream();
					using (var s = resp.GetResponseStream()) s.CopyTo(ms);
					m_Bytes = ms.ToArray();
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			Finish();
		}
		void Finish() { done = true; finished.Set(); }

		// Blocks the simulated frame until the request ends, so runs do not depend on the network's speed.
		internal void WaitDone() { finished.WaitOne(TimeoutMilliseconds + 5000); }

		public bool isDone { get { return done; } }
		public string error { get { return done ? m_Error : null; } }
		public string text
		{
			get
			{
				var b = done ? m_Bytes : new byte[0];
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		/// <summary>
		/// Does nothing in this stub; Unity's Dispose aborts a running request.
		/// </summary>
		public void Dispose() { }
	}
}
