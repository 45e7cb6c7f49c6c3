// Stand-in for the Unity engine's Android bridge (AndroidJavaClass/Object/Runnable/Exception) and
// Handheld, answering the Java calls the game makes from a plain device: display metrics from the
// Host screen settings, the SDK level, a clipboard kept in Host.Clipboard (and said as
// "clipboard: TEXT"), runOnUiThread posting the runnable to the UI thread (run at the next frame).
// A disposed object is released: a call on it throws. Any other call throws AndroidJavaException,
// as a missing method would.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message, string javaStackTrace) : base(message) { }
	}

	public delegate void AndroidJavaRunnable();

	public class AndroidJavaObject : IDisposable
	{
		internal string m_Class;
		internal object m_Value;
		internal readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();
		bool m_Released;

		internal AndroidJavaObject() { }
		/// <summary>
		/// Only android.util.DisplayMetrics can be created here, with every field zero until
		/// Display.getMetrics fills it in; any other class name throws NoSuchClassError, while
		/// Unity would build the Java object through JNI.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args)
		{
			m_Class = className;
			if (className == "android.util.DisplayMetrics")
			{
				m_Fields["densityDpi"] = 0; m_Fields["widthPixels"] = 0; m_Fields["heightPixels"] = 0;
				m_Fields["xdpi"] = 0f; m_Fields["ydpi"] = 0f; m_Fields["density"] = 0f; m_Fields["scaledDensity"] = 0f;
			}
			else if (!(this is AndroidJavaClass)) throw Missing("class", className);
		}
		internal static AndroidJavaObject Make(string cls) { return new AndroidJavaObject { m_Class = cls }; }
		internal static AndroidJavaException Missing(string what, string name)
		{
			return new AndroidJavaException("java.lang.NoSuch" + (what == "field" ? "FieldError" : what == "class" ? "ClassError" : "MethodError") + ": " + name, "");
		}

		static T As<T>(object v)
		{
			if (v == null) return default(T);
			if (v is T) return (T)v;
			return (T)Convert.ChangeType(v, typeof(T));
		}

		public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args)
		{
			if (m_Released) throw new AndroidJavaException("java.lang.NullPointerException: " + m_Class + "." + methodName + " on a released object", "");
			return As<T>(Device.Call(this, methodName, args));
		}
		public T CallStatic<T>(string methodName, params object[] args) { return As<T>(Device.CallStatic(m_Class, methodName, args)); }
		/// <summary>
		/// Fields are read from the local table only, which holds values just for DisplayMetrics
		/// objects; Unity reads the field from the Java object itself.
		/// </summary>
		public T Get<T>(string fieldName)
		{
			object v;
			if (!m_Fields.TryGetValue(fieldName, out v)) throw Missing("field", m_Class + "." + fieldName);
			return As<T>(v);
		}
		public T GetStatic<T>(string fieldName) { return As<T>(Device.GetStatic(m_Class, fieldName)); }
		public void Dispose() { m_Released = true; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// Any class name is accepted here without a check; in Unity an unknown class makes this
		/// constructor throw.
		/// </summary>
		public AndroidJavaClass(string className) : base(className) { }
	}

	internal static class Device
	{
		internal static object GetStatic(string cls, string field)
		{
			if (cls == "com.unity3d.player.UnityPlayer" && field == "currentActivity") return AndroidJavaObject.Make("android.app.Activity");
			if (cls == "android.os.Build$VERSION" && field == "SDK_INT") return Host.ApiLevel;
			throw AndroidJavaObject.Missing("field", cls + "." + field);
		}

		internal static object CallStatic(string cls, string method, object[] args)
		{
			if (cls == "android.content.ClipData" && method == "newPlainText" && args.Length == 2)
			{
				var clip = AndroidJavaObject.Make("android.content.ClipData");
				clip.m_Value = args[1] as string;
				return clip;
			}
			throw AndroidJavaObject.Missing("method", cls + "." + method);
		}

		internal static object Call(AndroidJavaObject o, string method, object[] args)
		{
			switch (o.m_Class + "#" + method)
			{
				case "android.app.Activity#getWindowManager": return AndroidJavaObject.Make("android.view.WindowManager");
				case "android.view.WindowManager#getDefaultDisplay": return AndroidJavaObject.Make("android.view.Display");
				case "android.view.Display#getMetrics":
				{
					var m = args.Length == 1 ? args[0] as AndroidJavaObject : null;
					if (m == null || m.m_Class != "android.util.DisplayMetrics") break;
					m.m_Fields["densityDpi"] = (int)Host.Dpi;
					m.m_Fields["widthPixels"] = Host.ScreenWidth;
					m.m_Fields["heightPixels"] = Host.ScreenHeight;
					m.m_Fields["xdpi"] = Host.Dpi;
					m.m_Fields["ydpi"] = Host.Dpi;
					m.m_Fields["density"] = Host.Dpi / 160f;
					m.m_Fields["scaledDensity"] = Host.Dpi / 160f;
					return null;
				}
				case "android.app.Activity#runOnUiThread":
				{
					var r = args.Length == 1 ? args[0] as AndroidJavaRunnable : null;
					if (r == null) break;
					Host.PostToUiThread(() => r());
					return null;
				}
				case "android.app.Activity#getSystemService":
					if (args.Length == 1 && (args[0] as string) == "clipboard") return AndroidJavaObject.Make("android.content.ClipboardManager");
					break;
				case "android.content.ClipboardManager#setPrimaryClip":
				{
					var clip = args.Length == 1 ? args[0] as AndroidJavaObject : null;
					if (clip == null) break;
					Host.Clipboard = clip.m_Value as string;
					Host.Say("clipboard: " + Host.Clipboard);
					return null;
				}
				case "android.content.ClipboardManager#setText":
					if (args.Length != 1) break;
					Host.Clipboard = args[0] == null ? null : args[0].ToString();
					Host.Say("clipboard: " + Host.Clipboard);
					return null;
			}
			throw AndroidJavaObject.Missing("method", o.m_Class + "." + method);
		}
	}

	/// <summary>
	/// Only two of Unity's indicator styles are defined here, and they keep Unity's numbers.
	/// </summary>
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Small = 2 }

	// The activity indicator draws nothing; whether it is shown is remembered (IsActivityIndicatorShown).
	public static class Handheld
	{
		static AndroidActivityIndicatorStyle style = AndroidActivityIndicatorStyle.DontShow;
		static bool spinning;
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle s) { style = s; }
		public static void StartActivityIndicator() { spinning = style != AndroidActivityIndicatorStyle.DontShow; }
		public static void StopActivityIndicator() { spinning = false; }
		public static bool IsActivityIndicatorShown { get { return spinning; } }
	}
}
