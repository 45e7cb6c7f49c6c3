// Stand-in for the Unity engine's runtime services: Time (simulated), Application (scene loading,
// persistentDataPath, OpenURL), Screen, Debug (to Host.DebugLog, never stdout), Gizmos (no-ops),
// GUIUtility.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.FrameTime; } }
		public static float timeSinceLevelLoad { get { return (float)(Host.time - Host.levelStart); } }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return Host.loadedLevelName; } }
		// Deferred to the end of the frame (see Host.Step).
		public static void LoadLevel(string name) { Host.pendingLoad = name; }
		public static string persistentDataPath
		{
			get { var p = Host.DataPath; Directory.CreateDirectory(p); return p; }
		}
		public static void OpenURL(string url) { Host.Say("url: " + url); }
	}

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			var w = Host.DebugLog;
			if (w == null) return;
			lock (w) w.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogError(object message) { Write("error: ", message); }
		public static void LogException(Exception exception) { Write("exception: ", exception); }
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	// Only its editor-side clipboard is reached for (by reflection, in the editor).
	public class GUIUtility
	{
		static string systemCopyBuffer { get { return Host.Clipboard; } set { Host.Clipboard = value; } }
	}
}
