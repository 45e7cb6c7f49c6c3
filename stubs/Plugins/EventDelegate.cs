// Stand-in for NGUI's EventDelegate: a callback, or a target script with a method name and
// arguments (as a scene wires it), run in list order by Execute.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	/// <summary>
	/// One argument for the target's method: an object, or a text converted to the method's
	/// parameter type (string, int, float, bool, an enum).
	/// </summary>
	[Serializable]
	public class Parameter
	{
		public Object obj;
		public string value;

		public Parameter() { }
		public Parameter(Object obj) { this.obj = obj; }
		public Parameter(string value) { this.value = value; }

		internal object Get(Type type)
		{
			if (obj != null) return obj;
			if (type == typeof(string) || type == typeof(object)) return value;
			if (type.IsEnum) return Enum.Parse(type, value);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	[SerializeField] Parameter[] mParameters;
	[NonSerialized] Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	public MonoBehaviour target { get { return mTarget; } }
	public string methodName { get { return mMethodName; } }
	public Parameter[] parameters
	{
		get { return mParameters; }
		set { mParameters = value; }
	}

	/// <summary>Runs the callback, or the target's method with the parameters' values. False when there is nothing to run.</summary>
	public bool Execute()
	{
		if (mCallback != null)
		{
			mCallback();
			return true;
		}
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;

		int count = mParameters != null ? mParameters.Length : 0;
		MethodInfo method = null;
		for (Type t = mTarget.GetType(); t != null && method == null; t = t.BaseType)
		{
			foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == mMethodName && m.GetParameters().Length == count) { method = m; break; }
			}
		}
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName + " taking " + count + " argument(s)");
			return false;
		}

		ParameterInfo[] info = method.GetParameters();
		object[] args = new object[count];
		for (int i = 0; i < count; ++i) args[i] = mParameters[i] != null ? mParameters[i].Get(info[i].ParameterType) : null;
		try
		{
			method.Invoke(mTarget, args);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	/// <summary>Runs every delegate of the list in order (those added while running wait for the next time).</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (var del in list.ToArray())
		{
			if (del != null) del.Execute();
		}
	}

	/// <summary>Replaces the list's contents with the callback.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		var del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Adds the callback unless the list already has it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (var d in list)
		{
			if (d != null && d.mCallback != null && d.mCallback.Equals(callback)) return d;
		}
		var del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
		{
			var d = list[i];
			if (d != null && d.mCallback != null && d.mCallback.Equals(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}
