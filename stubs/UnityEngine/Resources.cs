// Stand-in for the Unity engine's Resources, TextAsset and ScriptableObject: assets are files under
// Host.ResourcesPath. A ScriptableObject type loads from "<path>.json" (its serialized fields,
// JsonUtility style; the same instance on every Load; OnEnable once, after filling); a TextAsset is
// any file named <path> plus an extension (LoadAll: every file of a folder, in file-name order).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		internal void Enable()
		{
			Serial.CallHook(this, "Awake");
			Serial.CallHook(this, "OnEnable");
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Clear() { cache.Clear(); }

		static string Full(string path) { return Path.Combine(Host.ResourcesPath, path.Replace('\\', '/').Trim('/')); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string full = Full(path);
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
				return File.Exists(full + ".json") ? LoadScriptable(full + ".json", type) : null;
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				var dir = Path.GetDirectoryName(full);
				if (!Directory.Exists(dir)) return null;
				var files = new List<string>();
				foreach (var f in Directory.GetFiles(dir))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) files.Add(f);
				if (files.Count == 0) return null;
				files.Sort(string.CompareOrdinal);
				return LoadText(files[0]);
			}
			return null;
		}

		// Every file in the folder and below, in ordinal order of the path inside the folder.
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Full(path ?? "");
			var found = new List<T>();
			if (!Directory.Exists(dir)) return found.ToArray();
			var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
			files.Sort((a, b) => string.CompareOrdinal(a.Substring(dir.Length), b.Substring(dir.Length)));
			bool scriptable = typeof(ScriptableObject).IsAssignableFrom(typeof(T)) && !typeof(T).IsAbstract;
			foreach (var f in files)
			{
				if (scriptable) { if (f.EndsWith(".json")) found.Add((T)LoadScriptable(f, typeof(T))); }
				else if (typeof(T).IsAssignableFrom(typeof(TextAsset))) found.Add((T)LoadText(f));
			}
			return found.ToArray();
		}

		static Object LoadText(string file)
		{
			string key = "text:" + Path.GetFullPath(file);
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			o = new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
			cache[key] = o;
			return o;
		}

		static Object LoadScriptable(string file, Type type)
		{
			string key = type.FullName + ":" + Path.GetFullPath(file);
			Object o;
			if (cache.TryGetValue(key, out o) && o) return o;
			var so = (ScriptableObject)Serial.NewInstance(type);
			so.name = Path.GetFileNameWithoutExtension(file);
			var json = Serial.ParseJson(File.ReadAllText(file, Encoding.UTF8)) as Dictionary<string, object>;
			Serial.Fill(so, json, 0);
			cache[key] = so;     // before OnEnable: a Load from inside it gets this instance
			so.Enable();
			return so;
		}
	}
}
