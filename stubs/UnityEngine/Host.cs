// Stand-in for the Unity player loop and device, as the host sees it (namespace UnityEngine.StandIn):
// the object registry, one simulated frame per Step, deferred Destroy and LoadLevel, queued touches,
// application pause, the "what a user would see" report, and the device settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.StandIn
{
	public static class Host
	{
		// ---- settings ----
		public static Action<string> SceneBuilder;
		public static int ScreenWidth = 640, ScreenHeight = 1136;
		public static float Dpi = 320;
		public static int ApiLevel = 23;   // android.os.Build.VERSION.SDK_INT
		public static List<string> InstalledPackages = new List<string>();
		public static string Clipboard;
		// Where Debug writes (null: nowhere). Never stdout.
		public static TextWriter DebugLog = Console.Error;

		static string dataPath, resourcesPath;
		public static string DataPath
		{
			get
			{
				if (dataPath == null) dataPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PersistentData");
				return dataPath;
			}
			set { dataPath = value; PlayerPrefs.Reload(); }
		}
		public static string ResourcesPath
		{
			get
			{
				if (resourcesPath == null)
				{
					// Beside the game's assembly (its original place, not a shadow copy), else the base directory.
					string dir = AppDomain.CurrentDomain.BaseDirectory;
					foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
						if (a.GetName().Name == "Assembly-CSharp" && !a.IsDynamic)
						{
							var d = Path.GetDirectoryName(new Uri(a.CodeBase).LocalPath);
							if (Directory.Exists(Path.Combine(d, "Resources"))) dir = d;
						}
					resourcesPath = Path.Combine(dir, "Resources");
				}
				return resourcesPath;
			}
			set { resourcesPath = value; Resources.Clear(); }
		}

		// ---- reports ----
		public static event Action<string> Report;
		public static void Say(string line)
		{
			var r = Report;
			if (r != null) r(line);
		}

		// ---- registry ----
		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> scripts = new List<MonoBehaviour>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool Building;

		internal static void Register(GameObject go) { objects.Add(go); }
		internal static void Register(Component c) { var mb = c as MonoBehaviour; if (mb != null) scripts.Add(mb); }
		internal static void AddCoroutine(Coroutine c) { coroutines.Add(c); }
		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (var go in objects.ToArray()) if (!go.m_Destroyed) yield return go;
		}
		public static IEnumerable<GameObject> SceneObjects { get { return AllObjects(); } }

		// ---- time ----
		internal const float FrameTime = 1f / 60f;
		internal static int frameCount;   // frames stepped since Reset
		internal static double time, levelStart;

		// ---- input ----
		static List<Touch> queuedTouches = new List<Touch>();
		internal static Touch[] touches = new Touch[0];
		public static void Touch(Vector2 screen, TouchPhase phase)
		{
			var t = new Touch();
			t.m_Position = screen; t.m_Phase = phase;
			queuedTouches.Add(t);
		}

		// ---- frame ----
		public static void Run(float seconds)
		{
			// Seconds are rounded to whole 1/60 s frames: Run(0.5f) steps 30 frames, and any value
			// under half a frame (about 0.0083 s) steps none.
			int n = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < n; i++) Step();
		}

		// ---- the device's UI thread: what runOnUiThread posted runs at the start of the next frame ----
		static List<Action> uiThread = new List<Action>();
		internal static void PostToUiThread(Action a) { uiThread.Add(a); }

		public static void Step()
		{
			var posted = uiThread.ToArray();
			uiThread.Clear();
			foreach (var a in posted)
			{
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}
			frameCount++;
			// Game time advances by exactly 1/60 s per Step, however much real time passes, unlike
			// Unity's clock-driven time.
			time = frameCount * (double)FrameTime;
			touches = queuedTouches.ToArray();
			queuedTouches.Clear();

			foreach (var mb in scripts.ToArray())
				if (!mb.m_Started && mb.m_EnabledLive && !mb.m_Destroyed) mb.RunStart();
			// No FixedUpdate or physics step runs in this frame, unlike Unity's player loop.
			foreach (var mb in scripts.ToArray())
				if (mb.m_Started && mb.m_EnabledLive && !mb.m_Destroyed) mb.Call(mb.H.Update);
			foreach (var c in coroutines.ToArray())
				if (c.Ready()) c.Advance();
			coroutines.RemoveAll(c => c.m_Done);
			foreach (var mb in scripts.ToArray())
				if (mb.m_Started && mb.m_EnabledLive && !mb.m_Destroyed) mb.Call(mb.H.LateUpdate);
			foreach (var c in coroutines.ToArray())
				if (!c.m_Done && c.m_Wait is WaitForEndOfFrame) c.Advance();
			coroutines.RemoveAll(c => c.m_Done);
			foreach (var mb in scripts.ToArray())
				mb.m_Coroutines.RemoveAll(c => c.m_Done);

			RunDestroys();
			if (pendingLoad != null)
			{
				var name = pendingLoad;
				pendingLoad = null;
				LoadNow(name);
			}
		}

		// ---- destroy ----
		static List<Object> doomed = new List<Object>();
		internal static void QueueDestroy(Object o) { doomed.Add(o); }
		static void RunDestroys()
		{
			var due = doomed.ToArray();
			doomed.Clear();
			foreach (var o in due) if (o) DestroyNow(o);
		}

		internal static void DestroyNow(Object o)
		{
			var go = o as GameObject;
			if ((object)go != null) { DestroyObject(go); return; }
			var c = o as Component;
			if ((object)c != null)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				var mb = c as MonoBehaviour;
				if (mb != null)
				{
					mb.OnDeactivated();
					if (mb.m_Awoken) mb.Call(mb.H.OnDestroy);
					scripts.Remove(mb);
				}
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
				return;
			}
			o.m_Destroyed = true;
		}
		static void DestroyObject(GameObject go)
		{
			if (go.m_Destroyed || go.m_Dying) return;
			go.m_Dying = true;
			bool b = Building; Building = false;
			go.RefreshActive();      // OnDisable below, coroutines stopped
			Building = b;
			var all = go.GetComponentsInChildren<Component>(true);
			foreach (var c in all)
			{
				var mb = c as MonoBehaviour;
				if (mb != null && mb.m_Awoken && !mb.m_Destroyed) mb.Call(mb.H.OnDestroy);
			}
			var t = go.transform;
			if ((object)t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			t.m_Parent = null;
			foreach (var c in all)
			{
				c.m_Destroyed = true;
				var mb = c as MonoBehaviour;
				if (mb != null) { mb.StopAllCoroutines(); scripts.Remove(mb); }
				if (c is Transform) { c.gameObject.m_Destroyed = true; objects.Remove(c.gameObject); }
			}
		}

		// ---- scenes ----
		internal static string pendingLoad;
		internal static string loadedLevelName = "";
		internal static void LoadNow(string name)
		{
			foreach (var go in objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null && !go.m_DontDestroy) DestroyObject(go);
			doomed.RemoveAll(o => !o);
			loadedLevelName = name;
			levelStart = time;
			Say("scene: " + name);
			Building = true;
			try
			{
				if (SceneBuilder != null) SceneBuilder(name);
			}
			finally { Building = false; }
			// As after a scene load: every new object is awake before anything starts. Objects wake in
			// creation order; one deactivated by an earlier Awake stays asleep, as in Unity.
			foreach (var go in objects.ToArray())
				if (!go.m_Destroyed) go.RefreshSelf();
			foreach (var go in objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null) go.RefreshActive();
		}

		// ---- pause ----
		public static void Pause(bool paused)
		{
			foreach (var mb in scripts.ToArray())
				if (mb.m_EnabledLive && !mb.m_Destroyed) mb.Call(mb.H.OnApplicationPause, paused);
		}

		// ---- reset ----
		public static void Reset()
		{
			foreach (var go in objects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null) DestroyObject(go);
			objects.Clear(); scripts.Clear(); coroutines.Clear(); doomed.Clear(); uiThread.Clear();
			queuedTouches.Clear(); touches = new Touch[0];
			pendingLoad = null; loadedLevelName = "";
			frameCount = 0; time = 0; levelStart = 0;
			Building = false;
			Random.Reset();
			Resources.Clear();
			PlayerPrefs.Reload();
		}
	}
}
