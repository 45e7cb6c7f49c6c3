// Stand-in for the Unity engine's PlayerPrefs: typed keys kept in the file PlayerPrefs.txt under
// Host.DataPath (persistentDataPath), written on every Set and on Save, read back on the next run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static readonly object gate = new object();

		static string FilePath { get { return Path.Combine(Host.DataPath, "PlayerPrefs.txt"); } }

		// One line a key: type letter (i, f, s), tab, key, tab, value; \ escapes \, tab and newlines.
		internal static void Reload()
		{
			lock (gate)
			{
				prefs = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return;
				foreach (var line in File.ReadAllLines(FilePath, Encoding.UTF8))
				{
					var p = line.Split('\t');
					if (p.Length != 3) continue;
					string key = Unescape(p[1]), val = Unescape(p[2]);
					if (p[0] == "i") prefs[key] = int.Parse(val, CultureInfo.InvariantCulture);
					else if (p[0] == "f") prefs[key] = float.Parse(val, CultureInfo.InvariantCulture);
					else prefs[key] = val;
				}
			}
		}
		static Dictionary<string, object> Prefs { get { if (prefs == null) Reload(); return prefs; } }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		public static void Save()
		{
			lock (gate)
			{
				var sb = new StringBuilder();
				foreach (var kv in Prefs)
				{
					string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
					string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
					sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
				}
				Directory.CreateDirectory(Host.DataPath);
				File.WriteAllText(FilePath, sb.ToString(), new UTF8Encoding(false));
			}
		}

		/// <summary>
		/// Each Set also rewrites the whole file through Save, unlike Unity, which keeps changes in
		/// memory until Save is called or the application quits normally.
		/// </summary>
		static void Set(string key, object value) { lock (gate) Prefs[key] = value; Save(); }
		static T Get<T>(string key, T def)
		{
			lock (gate)
			{
				object v;
				return key != null && Prefs.TryGetValue(key, out v) && v is T ? (T)v : def;
			}
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return Get(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static bool HasKey(string key) { lock (gate) return key != null && Prefs.ContainsKey(key); }
	}
}
