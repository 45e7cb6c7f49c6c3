// Stand-in for the Unity engine's runtime services: Time (simulated), Application (scene loading,
// persistentDataPath, OpenURL, CaptureScreenshot), Screen, Debug (to Host.DebugLog, never stdout),
// Gizmos (no-ops), GUIUtility, SystemInfo.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Host.time; } }
		public static float deltaTime { get { return Host.FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return Host.FrameTime; } }
		public static float unscaledTime { get { return (float)Host.time; } }
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeSinceLevelLoad { get { return (float)(Host.time - Host.levelStart); } }
		public static float realtimeSinceStartup { get { return (float)Host.time; } }
		public static int frameCount { get { return Host.frameCount; } }
		public static float timeScale { get; set; } = 1f;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Japanese = 22, English = 10, Unknown = 42 }

	public static class Application
	{
		public static string loadedLevelName { get { return Host.loadedLevelName; } }
		public static bool isLoadingLevel { get { return Host.pendingLoad != null; } }
		// Deferred to the end of the frame (see Host.Step).
		public static void LoadLevel(string name) { Host.pendingLoad = name; }
		public static string persistentDataPath
		{
			get { var p = Host.DataPath; Directory.CreateDirectory(p); return p; }
		}
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static string dataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool runInBackground { get; set; }
		public static int targetFrameRate { get; set; } = -1;
		public static string version { get { return "1.0"; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.Japanese; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void OpenURL(string url) { Host.Say("url: " + url); }
		public static void Quit() { Host.Say("quit"); }
		// Writes a blank PNG of the screen's size (relative names go under persistentDataPath).
		public static void CaptureScreenshot(string filename)
		{
			var path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
			File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }
	public struct Resolution { public int width, height, refreshRate; }

	public static class Screen
	{
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
		public static float dpi { get { return Host.Dpi; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
		public static int sleepTimeout { get; set; }
		public static bool fullScreen { get; set; } = true;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
		public static void SetResolution(int w, int h, bool full) { Host.ScreenWidth = w; Host.ScreenHeight = h; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			var w = Host.DebugLog;
			if (w == null) return;
			lock (w) w.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarning(object message) { Write("warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("warning: ", message); }
		public static void LogWarningFormat(string format, params object[] args) { Write("warning: ", string.Format(format, args)); }
		public static void LogError(object message) { Write("error: ", message); }
		public static void LogError(object message, Object context) { Write("error: ", message); }
		public static void LogErrorFormat(string format, params object[] args) { Write("error: ", string.Format(format, args)); }
		public static void LogException(Exception exception) { Write("exception: ", exception); }
		public static void LogException(Exception exception, Object context) { Write("exception: ", exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}

	public class GUIUtility
	{
		static string systemCopyBuffer { get { return Host.Clipboard; } set { Host.Clipboard = value; } }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return "standin-device"; } }
		public static string deviceModel { get { return "StandIn"; } }
		public static string operatingSystem { get { return "Android OS (API-" + Host.ApiLevel + ")"; } }
	}
}
