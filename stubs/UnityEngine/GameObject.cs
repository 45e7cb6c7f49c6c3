// Stand-in for the Unity engine's GameObject: components, active state (with the Awake/OnEnable/
// OnDisable it triggers), tags and layers, Find, SendMessage and the old component shortcuts.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_Live;          // activeInHierarchy as last seen by the lifecycle
		internal bool m_Dying;         // being destroyed: counts as inactive
		internal bool m_DontDestroy;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Host.Register(this);
			m_Live = !Host.Building;
		}

		public Transform transform { get { return m_Transform; } }
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		/// <summary>
		/// Any value is stored here; Unity accepts only layers 0 to 31 and logs an error for any
		/// other.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!m_ActiveSelf || m_Dying || m_Destroyed) return false;
				var p = m_Transform.m_Parent;
				return (object)p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			RefreshActive();
		}

		// Runs Awake/OnEnable or OnDisable for every object below whose activeInHierarchy changed.
		internal void RefreshActive()
		{
			if (m_Destroyed || Host.Building) return;
			RefreshSelf();
			foreach (var t in m_Transform.ChildrenSnapshot()) t.gameObject.RefreshActive();
		}
		internal void RefreshSelf()
		{
			bool now = activeInHierarchy;
			if (now == m_Live) return;
			m_Live = now;
			foreach (var c in m_Components.ToArray())
			{
				if (m_Live != now) break;
				if (c.m_Destroyed) continue;
				if (now) c.OnActivated(); else c.OnDeactivated();
			}
		}

		// On an active object the new component wakes at once (Awake, OnEnable); required
		// components ([RequireComponent]) are added first.
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			var c = Component.Create(type);
			Attach(c);
			if (m_Live) c.OnActivated();
			return c;
		}
		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			Host.Register(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { var l = new List<T>(); Collect(typeof(T), false, true, l); return l.ToArray(); }
		// Without includeInactive only active objects count, as in Unity.
		public T GetComponentInChildren<T>()
		{
			var l = new List<T>(); Collect(typeof(T), true, false, l);
			return l.Count > 0 ? l[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(typeof(T), true, includeInactive, l); return l.ToArray(); }
		void Collect<T>(Type type, bool children, bool includeInactive, List<T> into)
		{
			if (includeInactive || activeInHierarchy)
				foreach (var c in m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) into.Add((T)(object)c);
			if (children)
				foreach (var t in m_Transform.m_Children) t.gameObject.Collect(type, true, includeInactive, into);
		}

		// The old shortcuts.
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		// To every script on an active object with a method of that name taking nothing or the value.
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool got = false;
			foreach (var c in m_Components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || c.m_Destroyed) continue;
				got |= mb.Receive(methodName, value);
			}
			if (!got && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Active objects only; "a/b" names a parent chain ("/a/b": a is a root).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var go in Host.AllObjects())
			{
				if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				var t = go.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.m_Parent;
					ok = (object)t != null && t.name == parts[i];
				}
				if (ok && rooted && (object)t.m_Parent != null) ok = false;
				if (ok) return go;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null in this stub, unlike Unity, which throws for
			// it.
			foreach (var go in Host.AllObjects()) if (go.activeInHierarchy && go.m_Tag == tag) return go;
			return null;
		}
	}
}
