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
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>>();
		readonly List<string> fileNames = new List<string>(), mimeTypes = new List<string>();
		readonly string boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0]));
			fileNames.Add(fileName ?? fieldName + ".dat");
			mimeTypes.Add(mimeType ?? "application/octet-stream");
		}

		public Dictionary<string, string> headers
		{
			get
			{
				var h = new Dictionary<string, string>();
				h["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				var utf8 = new UTF8Encoding(false);
				if (files.Count == 0)
				{
					var sb = new StringBuilder();
					foreach (var f in fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
					}
					return utf8.GetBytes(sb.ToString());
				}
				var ms = new MemoryStream();
				Action<string> w = s => { var b = utf8.GetBytes(s); ms.Write(b, 0, b.Length); };
				foreach (var f in fields)
					w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n");
				for (int i = 0; i < files.Count; i++)
				{
					w("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + files[i].Key + "\"; filename=\"" + fileNames[i] + "\"\r\nContent-Type: " + mimeTypes[i] + "\r\n\r\n");
					ms.Write(files[i].Value, 0, files[i].Value.Length);
					w("\r\n");
				}
				w("--" + boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}

	public class WWW : IDisposable
	{
		public static int TimeoutMilliseconds = 30000;
		readonly ManualResetEvent finished = new ManualResetEvent(false);
		volatile bool done;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		Dictionary<string, string> m_Headers = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Uri uri;
			if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https" && uri.Scheme != "file"))
			{
				m_Error = "Couldn't resolve host name (malformed URL: " + url + ")";
				Finish();
				return;
			}
			var t = new Thread(() => Fetch(uri, postData, headers));
			t.IsBackground = true;
			t.Start();
		}

		void Fetch(Uri uri, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				var req = WebRequest.Create(uri);
				req.Timeout = TimeoutMilliseconds;
				var http = req as HttpWebRequest;
				if (http != null)
				{
					http.Proxy = null;
					http.Method = postData != null ? "POST" : "GET";
					if (headers != null)
						foreach (var h in headers)
						{
							if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) http.ContentType = h.Value;
							else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)) http.UserAgent = h.Value;
							else http.Headers[h.Key] = h.Value;
						}
					if (postData != null)
					{
						if (http.ContentType == null) http.ContentType = "application/x-www-form-urlencoded";
						http.ContentLength = postData.Length;
						using (var s = http.GetRequestStream()) s.Write(postData, 0, postData.Length);
					}
				}
				WebResponse resp;
				try { resp = req.GetResponse(); }
				catch (WebException e)
				{
					if (e.Response == null) throw;
					resp = e.Response;
					var hr = resp as HttpWebResponse;
					if (hr != null) m_Error = (int)hr.StatusCode + " " + hr.StatusDescription;
				}
				using (resp)
				{
					var ms = new MemoryStream();
					using (var s = resp.GetResponseStream()) s.CopyTo(ms);
					m_Bytes = ms.ToArray();
					var hd = new Dictionary<string, string>();
					foreach (string k in resp.Headers.AllKeys) hd[k.ToUpperInvariant()] = resp.Headers[k];
					m_Headers = hd;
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

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : 0f; } }
		public float uploadProgress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? m_Error : null; } }
		public byte[] bytes { get { return done ? m_Bytes : new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public string text
		{
			get
			{
				var b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}
		public Dictionary<string, string> responseHeaders { get { return done ? m_Headers : new Dictionary<string, string>(); } }
		public Texture2D texture
		{
			get { var t = new Texture2D(8, 8); if (!t.LoadImage(bytes)) { t.Resize(8, 8); } return t; }
		}
		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
		public void Dispose() { }

		public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }
		public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
	}
}
