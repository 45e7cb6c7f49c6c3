// Stand-in for the Unity engine's Resources, TextAsset, ScriptableObject and JsonUtility: assets
// are files under Host.ResourcesPath. A ScriptableObject type loads from "<path>.json" (its
// serialized fields, JsonUtility style); a TextAsset is any file named <path> plus an extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] m_Bytes;
		public TextAsset() { m_Bytes = new byte[0]; }
		public TextAsset(string text) { m_Bytes = new UTF8Encoding(false).GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
		public byte[] bytes { get { return m_Bytes; } }
		public override string ToString() { return text; }
	}

	public class ScriptableObject : Object
	{
		internal bool m_Enabled;
		internal void Enable()
		{
			Serial.CallHook(this, "Awake");
			if (!m_Enabled) { m_Enabled = true; Serial.CallHook(this, "OnEnable"); }
		}
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Serial.NewInstance(type);
			Serial.Fill(so, null, 0);
			so.Enable();
			return so;
		}
		public static ScriptableObject CreateInstance(string className)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
			{
				var t = a.GetType(className);
				if (t != null) return CreateInstance(t);
			}
			return null;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Clear() { cache.Clear(); }

		static string Full(string path) { return Path.Combine(Host.ResourcesPath, path.Replace('\\', '/').Trim('/')); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string full = Full(path);
			if (typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract)
				return File.Exists(full + ".json") ? LoadScriptable(full + ".json", systemTypeInstance) : null;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				var dir = Path.GetDirectoryName(full);
				if (!Directory.Exists(dir)) return null;
				var files = new List<string>();
				foreach (var f in Directory.GetFiles(dir))
					if (Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta")) files.Add(f);
				if (files.Count == 0) return null;
				files.Sort(string.CompareOrdinal);
				return LoadText(files[0]);
			}
			return null;
		}

		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			var all = LoadAll(path, typeof(T));
			var r = new T[all.Length];
			for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
			return r;
		}
		// Every file in the folder and below, in ordinal order of the path inside the folder.
		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string dir = Full(path ?? "");
			var found = new List<Object>();
			if (!Directory.Exists(dir)) return found.ToArray();
			var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
			files.RemoveAll(f => f.EndsWith(".meta"));
			files.Sort((a, b) => string.CompareOrdinal(a.Substring(dir.Length), b.Substring(dir.Length)));
			bool scriptable = typeof(ScriptableObject).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract;
			foreach (var f in files)
			{
				if (scriptable) { if (f.EndsWith(".json")) found.Add(LoadScriptable(f, systemTypeInstance)); }
				else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) found.Add(LoadText(f));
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

		public static void UnloadAsset(Object assetToUnload) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class JsonUtility
	{
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			var o = Serial.NewInstance(type);
			Serial.Fill(o, Serial.ParseJson(json) as Dictionary<string, object>, 0);
			return o;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			Serial.Fill(objectToOverwrite, Serial.ParseJson(json) as Dictionary<string, object>, 0);
		}
	}
}
