// Stand-in for the Unity player: starts the game as Unity would (first scene "Title"), steps simulated
// frames, turns typed commands into taps, drags, waits, pauses, settings, typing and web-page messages, and
// gives back what the text renderer prints. Programmatic (the tests use it); Program.cs types to it.
//
// Commands (one a line; each is followed by two simulated seconds):
//   tap NAME          press and release the active object of that name: UI through NGUI's messages
//                     (OnPress(true), next frame OnPress(false) and OnClick) to what NGUI's raycast
//                     reaches at its point (the collider there of the highest widget depth; a fully
//                     transparent widget is not hit), stage objects (those with StageObjEvent) through a
//                     touch at their screen point (Began, next frame Ended); a covered object is noted
//   drag NAME         the same, dragging: UI OnPress(true), OnDragStart, OnDrag, OnDragEnd, OnPress(false);
//                     stage objects touch Began, Moved, Moved, Ended
//   wait SECONDS      run that many simulated seconds
//   pause / resume    OnApplicationPause(true / false)
//   pref KEY VALUE    a PlayerPrefs setting: an integer VALUE is stored as int, a number with a '.' as
//                     float, anything else (the rest of the line) as string, "quoted" always as string
//                     (without the quotes); saved at once
//   page NAME MESSAGE hand MESSAGE to the web view on object NAME, as a tap inside its page would
//   type NAME TEXT    set the text of the input field (UIInput) on active object NAME, as typing would
//   screen            print the whole view (all visible labels and tappable objects)
//   quit              end (Program stops reading)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

public class PlayerHost
{
	public const float AfterCommand = 2f;
	/// <summary>The app's package name on the stand-in device (its store page is the review URL).</summary>
	public const string PackageName = "jp.example.hotelescape";

	readonly List<string> reported = new List<string>();
	readonly List<string> awaited = new List<string>();
	readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();
	GameServer server;
	StreamWriter log;

	public GameServer Server { get { return server; } }

	/// <summary>Starts a fresh game: data folder, web server, first scene; returns the first screen.</summary>
	public string Start(string dataPath)
	{
		Directory.CreateDirectory(dataPath);
		// the game's Debug lines go to a log in the data folder, not to the screen
		log = new StreamWriter(Path.Combine(dataPath, "player.log"), true) { AutoFlush = true };
		Host.DebugLog = TextWriter.Synchronized(log);
		Host.DataPath = dataPath;
		Host.Reset();
		AudioController.ResetVolumes();
		AdManager.IsExclusion = false;   // a fresh game starts with no app switch pending
		Host.Report -= OnReport;
		Host.Report += OnReport;
		lock (reported)
			reported.Clear();
		shown.Clear();

		server = new GameServer();
		server.Start();
		PlayerPrefs.SetString("serverurl", server.Url);
		// レビューはゲームのストアページへ（pref で決めた値はそのまま）
		if (!PlayerPrefs.HasKey("reviewurl"))
			PlayerPrefs.SetString("reviewurl", "market://details?id=" + PackageName);
		PlayerPrefs.Save();

		Scenes.Hook();
		Application.LoadLevel("Title");
		Run(AfterCommand);
		return Render(false);
	}

	public void Stop()
	{
		Host.Report -= OnReport;
		if (server != null)
			server.Stop();
		server = null;
		Host.Reset();
		Host.DebugLog = Console.Error;
		if (log != null)
			log.Dispose();
		log = null;
	}

	void OnReport(string line)
	{
		lock (reported)
		{
			reported.Add(line);
			// a web view asks the server on its own thread: wait for that answer before rendering
			const string load = " load ";
			int at = line.IndexOf(load);
			if (server != null && line.StartsWith("webview: ") && at > 0 && line.Substring(at + load.Length).StartsWith("http://127.0.0.1:" + server.Port + "/"))
				awaited.Add(line.Substring(at + load.Length));
		}
	}

	/// <summary>Runs one command, then two simulated seconds; returns what the renderer prints.</summary>
	public string Do(string command)
	{
		var errors = new List<string>();
		bool full = false;
		command = (command ?? string.Empty).Trim();
		int sp = command.IndexOf(' ');
		string verb = sp < 0 ? command : command.Substring(0, sp);
		string arg = sp < 0 ? string.Empty : command.Substring(sp + 1).Trim();
		try
		{
			switch (verb)
			{
				case "tap": Tap(arg, false, errors); break;
				case "drag": Tap(arg, true, errors); break;
				case "wait":
					float seconds;
					if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
						Run(seconds);
					else
						errors.Add("error: wait needs seconds, e.g. wait 1.5");
					break;
				case "pause": Host.Pause(true); break;
				case "resume": Host.Pause(false); break;
				case "pref": Pref(arg, errors); break;
				case "page": Page(arg, errors); break;
				case "type": TypeText(arg, errors); break;
				case "screen": full = true; break;
				case "quit": return string.Empty;
				case "": break;
				default:
					errors.Add("error: unknown command '" + verb + "' (tap, drag, wait, pause, resume, pref, page, type, screen, quit)");
					break;
			}
			if (verb != "screen")
				Run(AfterCommand);
		}
		catch (Exception e)
		{
			errors.Add("error: " + e.GetType().Name + ": " + e.Message);
		}
		string screen = Render(full);
		if (errors.Count == 0)
			return screen;
		return string.Join("\n", errors.ToArray()) + (screen.Length > 0 ? "\n" + screen : string.Empty);
	}

	// ---- time ----

	/// <summary>Steps simulated frames; waits (real time) for the web server to answer what the frames asked.</summary>
	void Run(float seconds)
	{
		Host.Run(seconds);
		Settle();
	}

	void Step()
	{
		Host.Step();
	}

	/// <summary>Waits (real time, at most a few seconds) until the server has answered the pages the web views asked for.</summary>
	void Settle()
	{
		if (server == null)
			return;
		var until = DateTime.UtcNow.AddSeconds(5);
		while (DateTime.UtcNow < until)
		{
			lock (reported)
			{
				awaited.RemoveAll(url => server.TakeServed(url));
				if (awaited.Count == 0 && !server.Busy)
					return;
			}
			Thread.Sleep(5);
		}
		lock (reported)
			awaited.Clear();
	}

	// ---- input ----

	static bool Tappable(GameObject go)
	{
		var c = go.GetComponent<Collider2D>();
		if (c == null || !c.enabled)
			return false;
		return go.GetComponent<UIButton>() != null || go.GetComponent<UIEventTrigger>() != null
			|| go.GetComponent<UIPopupList>() != null || go.GetComponent<StageObjEvent>() != null;
	}

	static Camera StageCamera()
	{
		var trigger = UnityEngine.Object.FindObjectOfType<InputEventTrigger>();
		if (trigger != null)
		{
			var cam = (Camera)SceneKit.Get(trigger, "viewcamera");
			if (cam != null)
				return cam;
		}
		return Camera.main;
	}

	static Vector2 ScreenPoint(GameObject go)
	{
		var cam = StageCamera();
		var p = cam != null ? cam.WorldToScreenPoint(go.transform.position) : go.transform.position;
		return new Vector2(p.x, p.y);
	}

	/// <summary>The collider a touch at the object's point reaches first (the game's own hit test).</summary>
	static Collider2D HitAt(GameObject go)
	{
		var cam = StageCamera();
		if (cam == null)
			return null;
		var world = cam.ScreenToWorldPoint(ScreenPoint(go));
		return Physics2D.OverlapPoint(world);
	}

	static bool Blocked(GameObject go)
	{
		if (go.GetComponent<StageObjEvent>() == null)
			return FrontAt(go) != go;
		var hit = HitAt(go);
		return hit == null || hit.gameObject != go;
	}

	/// <summary>NGUI's raycast depth: the object's widget depth, else the lowest of its children's (0 without widgets).</summary>
	static int RaycastDepth(GameObject go)
	{
		var widget = go.GetComponent<UIWidget>();
		if (widget != null)
			return widget.depth;
		var depths = go.GetComponentsInChildren<UIWidget>().Where(w => w.enabled).Select(w => w.depth).ToList();
		return depths.Count > 0 ? depths.Min() : 0;
	}

	/// <summary>Whether NGUI's raycast hits the UI object: its collider is on and its widget (else the nearest above it) is not fully transparent.</summary>
	static bool Hittable(GameObject go)
	{
		var box = go.GetComponent<Collider2D>();
		if (box == null || !box.enabled || go.GetComponent<StageObjEvent>() != null)
			return false;
		for (var t = go.transform; t != null; t = t.parent)
		{
			var widget = t.GetComponent<UIWidget>();
			if (widget != null)
				return widget.alpha > 0.001f;
		}
		return true;
	}

	/// <summary>What NGUI's raycast reaches at the UI object's point: the hittable collider there of the highest
	/// raycast depth (the object itself unless another is above it); null when nothing there is hit.</summary>
	static GameObject FrontAt(GameObject go)
	{
		GameObject front = Hittable(go) ? go : null;
		int depth = front != null ? RaycastDepth(go) : int.MinValue;
		foreach (var c in Physics2D.OverlapPointAll(go.transform.position))
		{
			var other = c.gameObject;
			if (other == go || !Hittable(other))
				continue;
			int d = RaycastDepth(other);
			if (d > depth)
			{
				front = other;
				depth = d;
			}
		}
		return front;
	}

	static GameObject FindActive(string name)
	{
		GameObject any = null;
		foreach (var go in Host.SceneObjects.ToList())
		{
			if (go == null || go.name != name || !go.activeInHierarchy)
				continue;
			if (Tappable(go))
				return go;
			if (any == null)
				any = go;
		}
		return any;
	}

	void Tap(string name, bool drag, List<string> errors)
	{
		var go = FindActive(name);
		if (go == null)
		{
			errors.Add("error: no active object '" + name + "'");
			return;
		}
		if (!Tappable(go))
		{
			errors.Add("error: '" + name + "' can't be tapped");
			return;
		}
		if (go.GetComponent<StageObjEvent>() != null)
		{
			if (Blocked(go))
			{
				var hit = HitAt(go);
				errors.Add("note: '" + name + "' is covered" + (hit != null ? " by '" + hit.gameObject.name + "'" : string.Empty));
			}
			var point = ScreenPoint(go);
			Host.Touch(point, TouchPhase.Began);
			Step();
			if (drag)
			{
				Host.Touch(point, TouchPhase.Moved);
				Step();
				Host.Touch(point, TouchPhase.Moved);
				Step();
			}
			Host.Touch(point, TouchPhase.Ended);
			Step();
			return;
		}
		// 上に重なった当たりがあれば、NGUI と同じくそちらが受け取る
		var front = FrontAt(go);
		if (front != go)
		{
			errors.Add("note: '" + name + "' is covered" + (front != null ? " by '" + front.name + "'" : string.Empty));
			go = front;
			if (go == null)
				return;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		Step();
		if (drag)
		{
			if (go != null)
				go.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
			Step();
			if (go != null)
				go.SendMessage("OnDrag", new Vector2(0f, -10f), SendMessageOptions.DontRequireReceiver);
			Step();
			if (go != null)
				go.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
			if (go != null)
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (go != null)
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (go != null)
				go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}
		Step();
	}

	static void Pref(string arg, List<string> errors)
	{
		int sp = arg.IndexOf(' ');
		if (sp <= 0)
		{
			errors.Add("error: pref needs KEY VALUE");
			return;
		}
		string key = arg.Substring(0, sp);
		string value = arg.Substring(sp + 1).Trim();
		int i;
		float f;
		if (value.Length >= 2 && value.StartsWith("\"") && value.EndsWith("\""))
			PlayerPrefs.SetString(key, value.Substring(1, value.Length - 2));
		else if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			PlayerPrefs.SetInt(key, i);
		else if (value.Contains(".") && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			PlayerPrefs.SetFloat(key, f);
		else
			PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();
	}

	static void Page(string arg, List<string> errors)
	{
		int sp = arg.IndexOf(' ');
		string name = sp < 0 ? arg : arg.Substring(0, sp);
		string message = sp < 0 ? string.Empty : arg.Substring(sp + 1).Trim();
		if (!WebViewObject.SendPageMessage(name, message))
			errors.Add("error: no visible web view on '" + name + "'");
	}

	static void TypeText(string arg, List<string> errors)
	{
		int sp = arg.IndexOf(' ');
		string name = sp < 0 ? arg : arg.Substring(0, sp);
		string text = sp < 0 ? string.Empty : arg.Substring(sp + 1).Trim();
		var input = Host.SceneObjects.Where(go => go != null && go.name == name && go.activeInHierarchy)
			.Select(go => go.GetComponent<UIInput>()).FirstOrDefault(c => c != null && c.enabled);
		if (input == null)
			errors.Add("error: no active input field '" + name + "'");
		else
			input.value = text;
	}

	// ---- text renderer ----

	static string OneLine(string text)
	{
		return text.Replace("\r", string.Empty).Replace("\n", " / ");
	}

	static bool Visible(UILabel label)
	{
		return label != null && label.enabled && label.gameObject.activeInHierarchy
			&& !string.IsNullOrEmpty(label.text) && label.alpha > 0f;
	}

	static bool Visible(UIWidget widget)
	{
		return widget != null && widget.enabled && widget.alpha > 0f;
	}

	/// <summary>Reported lines since the last call, then the labels, filled item slots and images that
	/// appeared or changed (all of them when full; "(grey)" after a greyed label), then "tap: " and the
	/// active tappable objects not covered.</summary>
	public string Render(bool full)
	{
		var sb = new StringBuilder();
		List<string> lines;
		lock (reported)
		{
			lines = new List<string>(reported);
			reported.Clear();
		}
		foreach (var line in lines)
			sb.AppendLine(line);

		var now = new Dictionary<Component, string>();
		var taps = new List<string>();
		Action<Component, string> show = (c, line) => {
			now[c] = line;
			string before;
			if (full || !shown.TryGetValue(c, out before) || before != line)
				sb.AppendLine(line);
		};
		foreach (var go in Host.SceneObjects.ToList())
		{
			if (go == null || !go.activeInHierarchy)
				continue;
			foreach (var label in go.GetComponents<UILabel>())
			{
				if (Visible(label))
					show(label, "label " + go.name + ": " + OneLine(label.text) + (label.color == Color.gray ? " (grey)" : string.Empty));
			}
			// 持っているアイテム（空の枠は UI(アイテムボックス・オフ)）
			foreach (var box in go.GetComponents<ItemBox>())
			{
				if (!string.IsNullOrEmpty(box.ItemName) && box.ItemName != "UI(アイテムボックス・オフ)")
					show(box, "item " + go.name + ": " + box.ItemName);
			}
			// 撮った画像など、スクリプトが差し込んだ絵
			foreach (var sprite in go.GetComponents<UI2DSprite>())
			{
				if (Visible(sprite) && sprite.sprite2D != null)
					show(sprite, "image " + go.name + ": " + (int)sprite.sprite2D.rect.width + "x" + (int)sprite.sprite2D.rect.height);
			}
			foreach (var texture in go.GetComponents<UITexture>())
			{
				if (Visible(texture) && texture.mainTexture != null)
					show(texture, "image " + go.name + ": " + texture.mainTexture.width + "x" + texture.mainTexture.height);
			}
			if (Tappable(go) && !Blocked(go) && !taps.Contains(go.name))
				taps.Add(go.name);
		}
		shown.Clear();
		foreach (var kv in now)
			shown[kv.Key] = kv.Value;
		sb.Append("tap: " + string.Join(", ", taps.ToArray()));
		return sb.ToString();
	}
}
