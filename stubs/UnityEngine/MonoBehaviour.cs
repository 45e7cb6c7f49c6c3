// Stand-in for the Unity engine's MonoBehaviour: the script lifecycle called by reflection (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause), coroutines and
// their yield instructions, SendMessage receivers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	// Resumes after LateUpdate of the same frame.
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine. Nested IEnumerators yielded directly run inside it; a yielded Coroutine
	// resumes this one as soon as it ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator m_Routine;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;        // Coroutine, WWW, WaitForEndOfFrame, or null for "next frame"
		internal double m_WaitUntil;   // for WaitForSeconds
		internal int m_WaitFrame;      // for "next frame"
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine(IEnumerator routine)
		{
			m_Routine = routine;
			m_Stack.Push(routine);
		}

		internal bool Ready()
		{
			if (m_Done) return false;
			if (m_Wait is Coroutine) return false;
			if (m_Wait is WaitForSeconds) return Host.time + 1e-6 >= m_WaitUntil;
			if (m_Wait is WWW) { ((WWW)m_Wait).WaitDone(); return true; }
			if (m_Wait is WaitForEndOfFrame) return false;
			return Host.frameCount > m_WaitFrame;
		}

		internal void Advance()
		{
			m_Wait = null;
			while (!m_Done)
			{
				var top = m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(); return; }
				if (m_Done) return;
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0) { Finish(); return; }
					continue;
				}
				object y = top.Current;
				var co = y as Coroutine;
				if (co != null)
				{
					if (co.m_Done) continue;
					m_Wait = co; co.m_Waiters.Add(this); return;
				}
				if (y is IEnumerator) { m_Stack.Push((IEnumerator)y); continue; }
				var ws = y as WaitForSeconds;
				if (ws != null) { m_Wait = ws; m_WaitUntil = Host.time + ws.m_Seconds; return; }
				if (y is WWW || y is WaitForEndOfFrame) { m_Wait = y; return; }
				m_WaitFrame = Host.frameCount;
				return;
			}
		}

		void Finish()
		{
			m_Done = true;
			foreach (var w in m_Waiters.ToArray())
				if ((object)w.m_Wait == this && !w.m_Done) w.Advance();
			m_Waiters.Clear();
		}
		internal void Stop() { m_Done = true; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started;
		internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

		// Per script type: the lifecycle methods it declares (private ones and base classes' too).
		internal sealed class Hooks
		{
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause;
		}
		static readonly Dictionary<Type, Hooks> hooks = new Dictionary<Type, Hooks>();
		internal Hooks H
		{
			get
			{
				Hooks h;
				var type = GetType();
				if (!hooks.TryGetValue(type, out h))
				{
					h = new Hooks();
					foreach (var f in typeof(Hooks).GetFields())
						f.SetValue(h, FindMethod(type, f.Name, f.Name == "OnApplicationPause" ? 1 : 0));
					hooks[type] = h;
				}
				return h;
			}
		}
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.IsGenericMethodDefinition) return m;
			return null;
		}
		internal object Call(MethodInfo m, params object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(this, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		internal override void OnActivated()
		{
			if (!m_Awoken)
			{
				m_Awoken = true;
				Call(H.Awake);
				if (m_Destroyed || !m_GameObject.m_Live) return;
			}
			if (m_Enabled && !m_EnabledLive)
			{
				m_EnabledLive = true;
				Call(H.OnEnable);
			}
		}
		internal override void OnDeactivated()
		{
			StopAllCoroutines();
			if (m_EnabledLive)
			{
				m_EnabledLive = false;
				Call(H.OnDisable);
			}
		}
		internal override void EnabledChanged()
		{
			if ((object)m_GameObject == null || !m_GameObject.m_Live || !m_Awoken) return;
			if (m_Enabled && !m_EnabledLive) { m_EnabledLive = true; Call(H.OnEnable); }
			else if (!m_Enabled && m_EnabledLive) { m_EnabledLive = false; Call(H.OnDisable); }
		}
		internal void RunStart()
		{
			m_Started = true;
			var r = Call(H.Start) as IEnumerator;
			if (r != null) StartCoroutine(r);
		}

		// SendMessage: a method of that name taking no argument or the one given.
		internal bool Receive(string methodName, object value)
		{
			for (var t = GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != methodName || m.IsGenericMethodDefinition) continue;
					var ps = m.GetParameters();
					if (ps.Length == 0) { Call(m); return true; }
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{ Call(m, value); return true; }
				}
			return false;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			var m = FindMethod(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Begin(Call(m) as IEnumerator);
		}
		Coroutine Begin(IEnumerator routine)
		{
			if (routine == null) return null;
			if ((object)m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
			{
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(routine);
			m_Coroutines.Add(c);
			Host.AddCoroutine(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in m_Coroutines.ToArray()) if (c.m_Routine == routine) { c.Stop(); m_Coroutines.Remove(c); }
		}
		public void StopAllCoroutines()
		{
			foreach (var c in m_Coroutines) c.Stop();
			m_Coroutines.Clear();
		}
	}
}
