// Stand-in for the Unity engine's base Object: names, the "destroyed equals null" rule, Destroy
// (end of frame) / DestroyImmediate, DontDestroyOnLoad, FindObjectOfType and Instantiate.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool m_Destroyed;

		/// <summary>
		/// Reading or setting the name of a destroyed object still works in this stub, using the
		/// stored name, where Unity throws a MissingReferenceException.
		/// </summary>
		public string name
		{
			get { var c = this as Component; return c != null && (object)c.m_GameObject != null ? c.m_GameObject.name : m_Name; }
			set { var c = this as Component; if (c != null && (object)c.m_GameObject != null) c.m_GameObject.name = value; else m_Name = value; }
		}
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o)
		{
			if (o != null && !(o is Object)) return false;
			return this == (Object)o;
		}
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object obj)
		{
			if (!IsNull(obj)) Host.QueueDestroy(obj);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj)) Host.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).gameObject;
			if (IsNull(go)) return;
			go.transform.root.gameObject.m_DontDestroy = true;
		}

		// Components (or GameObjects) on active objects, derived types too, in creation order.
		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in Host.AllObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (go is T) return (T)(Object)go;
				foreach (var c in go.m_Components)
					if (!c.m_Destroyed && c is T) return (T)(Object)c;
			}
			return null;
		}

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original); }
	}
}
