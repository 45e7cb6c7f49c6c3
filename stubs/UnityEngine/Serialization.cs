// Stand-in for the Unity engine's serialisation as scripts notice it: which fields are serialized
// (public or [SerializeField], of a serializable type), Instantiate's deep clone of a hierarchy
// (references inside it remapped to the clones), and filling an object from JSON the way
// JsonUtility reads it (also used by Resources.Load for ScriptableObjects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using UnityEngine.StandIn;

namespace UnityEngine
{
	internal sealed class RefComparer : IEqualityComparer<object>
	{
		public static readonly RefComparer Instance = new RefComparer();
		public new bool Equals(object a, object b) { return ReferenceEquals(a, b); }
		public int GetHashCode(object o) { return RuntimeHelpers.GetHashCode(o); }
	}

	internal static class Serial
	{
		static readonly Assembly engine = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		/// <summary>
		/// Nested custom classes stop this many levels down here, where Unity's serializer goes as
		/// deep as 10 levels.
		/// </summary>
		const int MaxDepth = 7;

		internal static bool IsEngineValue(Type t) { return t.Assembly == engine && (t.IsValueType || t == typeof(AnimationCurve)); }

		internal static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t) || IsEngineValue(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
			return IsCustom(t);
		}
		static bool IsElement(Type t)
		{
			if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
			return IsSerializable(t);
		}
		// A [Serializable] class or struct of the game's own.
		internal static bool IsCustom(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsArray || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters) return false;
			if (typeof(Delegate).IsAssignableFrom(t) || typeof(Object).IsAssignableFrom(t)) return false;
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			if (t.Assembly == engine) return false;
			return (t.Attributes & TypeAttributes.Serializable) != 0;
		}

		// Serialized fields of a type, base classes' too, stopping at the engine's own classes.
		internal static FieldInfo[] Fields(Type type)
		{
			FieldInfo[] r;
			lock (fieldCache)
			{
				if (fieldCache.TryGetValue(type, out r)) return r;
				var l = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(object) && (t.Assembly != engine || IsEngineValue(t)); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
						if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
						if (!IsSerializable(f.FieldType)) continue;
						l.Add(f);
					}
				fieldCache[type] = r = l.ToArray();
			}
			return r;
		}

		internal static object NewInstance(Type t)
		{
			if (t.IsValueType) return Activator.CreateInstance(t);
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return FormatterServices.GetUninitializedObject(t); }
		}

		// ---- deep copy (Instantiate) ----
		internal static void CopyFields(object src, object dst, Func<object, object> remap)
		{
			foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, remap, 0));
		}
		internal static object Copy(object v, Type t, Func<object, object> remap, int depth)
		{
			if (t.IsPrimitive || t.IsEnum) return v;
			if (t == typeof(string)) return v ?? "";
			if (typeof(Object).IsAssignableFrom(t)) return v == null ? null : remap(v);
			if (t == typeof(AnimationCurve)) return new AnimationCurve(v == null ? new Keyframe[0] : (Keyframe[])((AnimationCurve)v).keys.Clone());
			if (IsEngineValue(t)) return v;
			if (t.IsArray)
			{
				var et = t.GetElementType();
				var a = v as Array;
				var n = Array.CreateInstance(et, a == null ? 0 : a.Length);
				for (int i = 0; a != null && i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), et, remap, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = t.GetGenericArguments()[0];
				var n = (IList)Activator.CreateInstance(t);
				if (v != null) foreach (var e in (IList)v) n.Add(Copy(e, et, remap, depth));
				return n;
			}
			if (IsCustom(t))
			{
				if (depth >= MaxDepth) return t.IsValueType ? Activator.CreateInstance(t) : null;
				var n = NewInstance(t);
				foreach (var f in Fields(t))
					f.SetValue(n, Copy(v == null ? (f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null) : f.GetValue(v), f.FieldType, remap, depth + 1));
				return n;
			}
			return v;
		}

		// ---- JSON (as JsonUtility reads it) ----
		internal static object ParseJson(string text)
		{
			int i = 0;
			var v = ParseValue(text, ref i);
			SkipWs(text, ref i);
			if (i < text.Length) throw new ArgumentException("JSON: unexpected text at " + i);
			return v;
		}
		static void SkipWs(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
		static object ParseValue(string s, ref int i)
		{
			SkipWs(s, ref i);
			if (i >= s.Length) throw new ArgumentException("JSON: unexpected end");
			char c = s[i];
			if (c == '{')
			{
				var d = new Dictionary<string, object>();
				i++; SkipWs(s, ref i);
				if (s[i] == '}') { i++; return d; }
				while (true)
				{
					SkipWs(s, ref i);
					var key = ParseString(s, ref i);
					SkipWs(s, ref i);
					if (s[i] != ':') throw new ArgumentException("JSON: ':' expected at " + i);
					i++;
					d[key] = ParseValue(s, ref i);
					SkipWs(s, ref i);
					if (s[i] == ',') { i++; continue; }
					if (s[i] == '}') { i++; return d; }
					throw new ArgumentException("JSON: ',' or '}' expected at " + i);
				}
			}
			if (c == '[')
			{
				var l = new List<object>();
				i++; SkipWs(s, ref i);
				if (s[i] == ']') { i++; return l; }
				while (true)
				{
					l.Add(ParseValue(s, ref i));
					SkipWs(s, ref i);
					if (s[i] == ',') { i++; continue; }
					if (s[i] == ']') { i++; return l; }
					throw new ArgumentException("JSON: ',' or ']' expected at " + i);
				}
			}
			if (c == '"') return ParseString(s, ref i);
			if (string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
			if (string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
			if (string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
			if (i == start) throw new ArgumentException("JSON: unexpected '" + c + "' at " + i);
			return new JsonNumber { text = s.Substring(start, i - start) };
		}
		static string ParseString(string s, ref int i)
		{
			if (s[i] != '"') throw new ArgumentException("JSON: string expected at " + i);
			i++;
			var sb = new StringBuilder();
			while (s[i] != '"')
			{
				char c = s[i++];
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[i++];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 't': sb.Append('\t'); break;
					case 'r': sb.Append('\r'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)Convert.ToInt32(s.Substring(i, 4), 16)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
			i++;
			return sb.ToString();
		}
		internal sealed class JsonNumber { public string text; }

		// Fills obj's serialized fields from a parsed JSON object; fields it leaves absent get
		// Unity's defaults (empty string, list and array, a fresh nested object).
		internal static void Fill(object obj, Dictionary<string, object> json, int depth)
		{
			foreach (var f in Fields(obj.GetType()))
			{
				object jv;
				object cur = f.GetValue(obj);
				if (json != null && json.TryGetValue(f.Name, out jv)) f.SetValue(obj, FromJson(jv, f.FieldType, cur, depth));
				else if (cur == null || f.FieldType.IsValueType && IsCustom(f.FieldType)) f.SetValue(obj, FromJson(null, f.FieldType, cur, depth));
			}
		}
		static object Number(object jv, Type t)
		{
			if (jv is bool) jv = (bool)jv ? "1" : "0";
			string s = jv is JsonNumber ? ((JsonNumber)jv).text : jv as string;
			if (t == typeof(bool)) return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
			if (string.IsNullOrEmpty(s)) return Activator.CreateInstance(t);
			if (t == typeof(float)) return float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
			if (t == typeof(double)) return double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
			if (t == typeof(char)) return s.Length == 1 && !(jv is JsonNumber) ? s[0] : (char)int.Parse(s, CultureInfo.InvariantCulture);
			var d = decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
			return Convert.ChangeType(d, t, CultureInfo.InvariantCulture);
		}
		internal static object FromJson(object jv, Type t, object cur, int depth)
		{
			if (t == typeof(string)) return jv == null ? (cur ?? "") : jv is JsonNumber ? ((JsonNumber)jv).text : jv is bool ? ((bool)jv ? "True" : "False") : jv as string ?? "";
			if (t.IsEnum)
			{
				if (jv == null) return cur ?? Activator.CreateInstance(t);
				if (jv is string && !char.IsDigit(((string)jv)[0]) && ((string)jv)[0] != '-') return Enum.Parse(t, (string)jv);
				return Enum.ToObject(t, Convert.ToInt64(Number(jv, typeof(long))));
			}
			if (t.IsPrimitive) return jv == null ? (cur ?? Activator.CreateInstance(t)) : Number(jv, t);
			if (t == typeof(decimal)) return jv == null ? (cur ?? 0m) : Number(jv, t);
			if (typeof(Object).IsAssignableFrom(t)) return cur;
			if (t == typeof(AnimationCurve))
			{
				var ac = (cur as AnimationCurve) ?? new AnimationCurve();
				var d = jv as Dictionary<string, object>;
				object keys;
				if (d != null && (d.TryGetValue("m_Curve", out keys) || d.TryGetValue("keys", out keys)))
					ac.keys = (Keyframe[])FromJson(keys, typeof(Keyframe[]), null, depth + 1);
				return ac;
			}
			if (t.IsArray)
			{
				var et = t.GetElementType();
				var l = jv as List<object>;
				if (l == null) return cur ?? Array.CreateInstance(et, 0);
				var a = Array.CreateInstance(et, l.Count);
				for (int i = 0; i < l.Count; i++) a.SetValue(FromJson(l[i], et, null, depth + 1), i);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = t.GetGenericArguments()[0];
				var l = jv as List<object>;
				if (l == null) return cur ?? Activator.CreateInstance(t);
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in l) n.Add(FromJson(e, et, null, depth + 1));
				return n;
			}
			if (IsEngineValue(t))
			{
				object box = cur ?? Activator.CreateInstance(t);
				var d = jv as Dictionary<string, object>;
				if (d == null) return box;
				foreach (var kv in d)
				{
					var f = t.GetField(kv.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f != null && !f.IsInitOnly) { f.SetValue(box, FromJson(kv.Value, f.FieldType, f.GetValue(box), depth + 1)); continue; }
					var p = t.GetProperty(kv.Key, BindingFlags.Instance | BindingFlags.Public);
					if (p != null && p.CanWrite) p.SetValue(box, FromJson(kv.Value, p.PropertyType, p.GetValue(box, null), depth + 1), null);
				}
				return box;
			}
			if (IsCustom(t))
			{
				if (depth >= MaxDepth) return cur;
				object o = cur ?? NewInstance(t);
				Fill(o, jv as Dictionary<string, object>, depth + 1);
				return o;
			}
			return cur;
		}

		// Lifecycle methods of non-component objects (ScriptableObject).
		internal static void CallHook(object target, string name)
		{
			for (var t = target.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
			{
				var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m == null) continue;
				try { m.Invoke(target, null); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				return;
			}
		}
	}

	// Instantiate: a copy of the whole hierarchy, each component's engine state and serialized
	// fields copied, references into the copied hierarchy pointing at the copies; the copy is a root
	// at the original's world position, and wakes at once if active.
	internal static class Cloner
	{
		internal static Object Instantiate(Object original)
		{
			if ((object)original == null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
			var srcGo = original as GameObject;
			if ((object)srcGo == null && original is Component) srcGo = ((Component)original).m_GameObject;
			// Only a GameObject or a Component can be cloned in this stub, which throws for any
			// other Object; Unity's Instantiate also copies other Objects, such as a
			// ScriptableObject.
			if ((object)srcGo == null) throw new ArgumentException("Instantiate: cannot clone " + original.GetType());

			var map = new Dictionary<object, object>(RefComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CloneTree(srcGo, map, pairs);
			root.name = srcGo.name + "(Clone)";
			Func<object, object> remap = o => { object c; return o != null && map.TryGetValue(o, out c) ? c : o; };
			foreach (var p in pairs)
			{
				p.Value.CopyFrom(p.Key);
				Serial.CopyFields(p.Key, p.Value, remap);
			}

			var src = srcGo.transform;
			var t = root.transform;
			t.localPosition = src.position;
			t.localRotation = src.rotation;
			t.localScale = src.lossyScale;
			root.RefreshActive();
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name);
			go.m_Live = false;
			go.tag = src.tag; go.layer = src.layer; go.m_ActiveSelf = src.m_ActiveSelf;
			map[src] = go;
			foreach (var c in src.m_Components)
			{
				if (c.m_Destroyed) continue;
				Component n;
				if (c is Transform) n = go.transform;
				else { n = Component.Create(c.GetType()); go.Attach(n); }
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (var child in src.transform.m_Children)
			{
				var cg = CloneTree(child.gameObject, map, pairs);
				cg.transform.m_Parent = go.transform;
				go.transform.m_Children.Add(cg.transform);
			}
			return go;
		}
	}
}
