// Stand-in for the Unity engine's MonoBehaviour: the script lifecycle called by reflection (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationPause), coroutines and
// their yield instructions, SendMessage receivers, Invoke.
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
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	// A running coroutine. Nested IEnumerators yielded directly run inside it; a yielded Coroutine
	// resumes this one as soon as it ends.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_Method;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;
		internal object m_Wait;        // Coroutine, WWW, CustomYieldInstruction, WaitForEndOfFrame, or null for "next frame"
		internal double m_WaitUntil;   // for WaitForSeconds
		internal int m_WaitFrame;      // for "next frame"
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			m_Owner = owner; m_Routine = routine; m_Method = method;
			m_Stack.Push(routine);
		}

		internal bool Ready()
		{
			if (m_Done) return false;
			if (m_Wait is Coroutine) return false;
			if (m_Wait is WaitForSeconds) return Host.time + 1e-6 >= m_WaitUntil;
			if (m_Wait is WWW) { ((WWW)m_Wait).WaitDone(); return true; }
			if (m_Wait is CustomYieldInstruction) return !((CustomYieldInstruction)m_Wait).keepWaiting;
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
				if (y is IEnumerator && !(y is CustomYieldInstruction)) { m_Stack.Push((IEnumerator)y); continue; }
				var ws = y as WaitForSeconds;
				if (ws != null) { m_Wait = ws; m_WaitUntil = Host.time + ws.m_Seconds; return; }
				if (y is WWW || y is CustomYieldInstruction || y is WaitForEndOfFrame) { m_Wait = y; return; }
				m_WaitFrame = Host.frameCount;
				return;
			}
		}

		void Finish()
		{
			m_Done = true;
			foreach (var w in m_Waiters.ToArray())
				if (w.m_Wait == this && !w.m_Done) w.Advance();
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
			public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause, OnLevelWasLoaded;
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
						f.SetValue(h, FindMethod(type, f.Name, f.Name == "OnApplicationPause" ? 1 : f.Name == "OnLevelWasLoaded" ? 1 : 0));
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
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, this); }
			catch (Exception e) { Debug.LogException(e, this); }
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

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = FindMethod(GetType(), methodName, value == null ? 0 : 1) ?? FindMethod(GetType(), methodName, 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var r = Call(m, m.GetParameters().Length == 0 ? new object[0] : new[] { value }) as IEnumerator;
			return Begin(r, methodName);
		}
		Coroutine Begin(IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if ((object)m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
			{
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine, method);
			m_Coroutines.Add(c);
			Host.AddCoroutine(c);
			c.Advance();
			return c;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (var c in m_Coroutines.ToArray()) if (c.m_Routine == routine) { c.Stop(); m_Coroutines.Remove(c); }
		}
		public void StopCoroutine(string methodName)
		{
			foreach (var c in m_Coroutines.ToArray()) if (c.m_Method == methodName) { c.Stop(); m_Coroutines.Remove(c); }
		}
		public void StopCoroutine(Coroutine routine)
		{
			if (routine == null) return;
			routine.Stop(); m_Coroutines.Remove(routine);
		}
		public void StopAllCoroutines()
		{
			foreach (var c in m_Coroutines) c.Stop();
			m_Coroutines.Clear();
		}

		public void Invoke(string methodName, float time) { Host.Schedule(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Host.Schedule(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Host.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { Host.CancelInvokes(this, methodName); }
		public bool IsInvoking(string methodName) { return Host.IsInvoking(this, methodName); }

		public bool useGUILayout { get; set; }
		public static void print(object message) { Debug.Log(message); }
	}
}
