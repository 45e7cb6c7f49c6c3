// Stand-in for the Unity stage scenes (Stage01 … Stage10): builds, once for every stage, the parts all
// stage scenes share (the manager with its Elevator and StageFade, the background effect, StageGroup with
// its blocker and groups, UpScreenGroup with its close-ups and elevator buttons, UIManager's toolbar /
// menu / tutorial, TextWindow, ItemManager, StageClear, InputEventTrigger, CommonWebView), wired as the
// scripts look them up. A stage file describes only its own part:
//
//   StageKit.Build<GameManager02>(
//       new[] { "ホテル | エレベーター内 イベント用", "1F | 1F フロント | オブジェ(光)=OnDollBodyGet" },  // groups
//       new[] { "DollBag", "DollBody" },                                                              // close-ups
//       k => { ... });                                                         // stage-specific objects (optional)
//
// A group is "location | tag | objects", a close-up "X | triggers" (the view is "Up"+X). Objects and
// triggers are separated by spaces: "Name" (nothing wired; "RoomK"/"PlateK" call OnCorridorDoor /
// OnCorridorDoorPlate with their name), "Name=Method" or "Name=Method:argument" (a string), the method
// being the manager's. Groups whose tag ends in "エレベーター前" get the call button "ElevatorCall" and
// the outer ElevatorDoor with its "エレベータ内" walk-in; groups whose tag contains "エレベーター内" get
// the in-elevator door. The ride group ("ホテル","エレベーター内") with "ElevatorPanel" and "ElevatorExit"
// is always there. Groups of one location are kept together (first-appearance order). The optional
// part gets the kit: Group(tag), Up(x, triggers), Wire, Doll, Fridge, Ghost, Tween, Manager (with SceneKit.Set
// for the manager's own fields, SceneKit.Find for built objects).
// Art is blank: stage objects are colliders on a grid; backgrounds and close-ups carry a label naming
// them (what the picture would show); a close-up closes by tapping its background "UpScreenBg" (its
// "UpCloseButton" is shown only for the elevator panel, as UpScreenGroup does).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UIInfo;
using K = SceneKit;

public class StageKit
{
	/// <summary>Every plate name the text data uses (src/Resources/Text).</summary>
	static readonly string[] Speakers = { "みそら", "クリス", "ゆめ", "あき", "さゆり", "幽霊" };

	/// <summary>The item slots' atlas: the empty slot and every item the stages hand out.</summary>
	static readonly string[] ItemSprites = {
		"UI(アイテムボックス・オフ)", "アイテム(袋)", "アイテム(石鹸)", "アイテム(透明ケース)", "アイテム(石鹸入りケース)",
		"アイテム(カッター)", "アイテム(透明シート)", "アイテム(御札)", "アイテム(虫眼鏡)", "アイテム(缶切り)",
		"アイテム(コーヒー)", "アイテム(日記)", "アイテム(メモ)", "アイテム(人形)", "アイテム(ペンダント1)",
		"アイテム(ペンダント2)", "アイテム(四葉のクローバー)01", "アイテム(四葉のクローバー)02", "アイテム(四葉のクローバー)03" };

	static readonly Vector3 UIPos = new Vector3(2000f, 0f, 0f);   // the UI lies apart from the stage's colliders
	static readonly Vector2 Screen = new Vector2(640f, 1136f);

	class Place { public string Location, Tag; public Transform Root, Back; public int Slots; }

	readonly List<Place> groups = new List<Place>();
	readonly Transform stage, prefabs;
	readonly Elevator elevator;
	readonly Camera uiCamera;
	readonly UpScreenGroup up;

	public BaseGameManager Manager { get; private set; }
	public UIManager UI { get; private set; }

	public static StageKit Build<T>(string[] groups, string[] ups, Action<StageKit> extra = null) where T : BaseGameManager
	{
		var k = new StageKit(typeof(T));
		foreach (var g in groups)
		{
			var p = g.Split('|');
			k.Group(p[0].Trim(), p[1].Trim(), p.Length > 2 ? p[2] : string.Empty);
		}
		foreach (var u in ups)
		{
			var p = u.Split('|');
			k.Up(p[0].Trim(), p.Length > 1 ? p[1] : string.Empty);
		}
		if (extra != null)
			extra(k);
		k.Finish();
		return k;
	}

	StageKit(Type manager)
	{
		Persistent.Ensure();
		var main = Persistent.MainCamera();
		uiCamera = K.Add<Camera>("UICamera", null, UIPos);
		uiCamera.gameObject.tag = "UICamera";
		prefabs = K.PrefabHolder();

		// マネージャー: Elevator (found as a direct child) and StageFade with its fade sprite
		var go = K.Obj(manager.Name);
		Manager = (BaseGameManager)go.AddComponent(manager);
		elevator = K.Add<Elevator>("Elevator", go.transform);
		var fade = K.Add<StageFade>("StageFade", go.transform);
		K.Set(fade, "bgfade", K.Renderer(K.Obj("StageFadeSprite", fade.transform, pos: Vector3.back * 5f), Screen));
		K.Renderer(K.Add<BackGroundEffect>("BackGroundEffect", null).gameObject, new Vector2(Screen.x, 8f));

		// ステージ: the full-screen blocker in front of the stage objects, the groups (Group), the input
		stage = K.Add<StageGroup>("StageGroup", null).transform;
		K.Collider(K.Obj("ObjColl", stage, "ObjColl", pos: Vector3.back * 10f), Screen * 2f);
		var input = K.Add<InputEventTrigger>("InputEventTrigger", null);
		K.Set(input, "taplayers", (LayerMask)(1 << LayerMask.NameToLayer("StageObj")));
		K.Set(input, "viewcamera", main);

		var root = K.Obj("UI Root", (Transform)null, pos: UIPos).transform;
		UI = K.Add<UIManager>("UIManager", root);
		BuildToolBar();
		BuildMenu();
		BuildTutorial();
		BuildTextWindow(root);
		BuildItems(root);
		BuildClear(root);

		// アップ画面: the background (tap it to close) with the close button, the elevator panel
		up = K.Add<UpScreenGroup>("UpScreenGroup", root);
		var bg = K.Button("UpScreenBg", up.transform, up, "OnUpScreenClose", size: Screen).gameObject;
		bg.tag = "UpScreenBg";
		K.Button("UpCloseButton", bg.transform, up, "OnUpScreenClose");
		var panel = Up("ElevatorButton", string.Empty);
		for (int f = 1; f <= 8; f++)
		{
			var button = K.Trigger(f + "F", panel.transform, new Vector3(0f, f * 80f, 0f));
			button.gameObject.AddComponent<UISprite>();
			K.Label(f + "FLabel", button.transform, f + "F");
			Wire(panel, f + "F", Del(UI, f < 8 ? "OnElevatorButton" + f + "F" : "OnElevatorButtonR"));
		}

		Group("ホテル", "エレベーター内", "ElevatorPanel=UpElevatorButton ElevatorExit=OnElevatorOut");
		StageShare.Build(this);
		Layer((GameObject)K.Get(UI.GetMenu, "menubgcoll"), UI.GetMenu.transform, 20);
	}

	// ---- stage groups ----

	/// <summary>A group (location, tag) with its tagged background and its stage objects; an existing tag gets the objects added.</summary>
	public Transform Group(string location, string tag, string objects = "")
	{
		var g = groups.Find(x => x.Tag == tag);
		if (g == null)
		{
			g = new Place { Location = location, Tag = tag };
			var group = K.Add<StageEventGroup>(tag, stage);
			K.Set(group, "_location", location);
			K.Set(group, "_tag", tag);
			g.Root = group.transform;
			g.Back = K.Obj("BackGround", g.Root, "BackGround").transform;
			K.Renderer(g.Back.gameObject, Screen);
			K.Set(group, "background", g.Back);
			g.Back.gameObject.AddComponent<UILabel>().text = tag;
			groups.Add(g);
			if (tag.EndsWith("エレベーター前"))
				OuterDoor(g);
			if (tag.Contains("エレベーター内"))
				InnerDoor(g);
		}
		foreach (var spec in Words(objects))
			Obj(g, g.Root, spec);
		return g.Root;
	}

	/// <summary>The group of that tag.</summary>
	public Transform Group(string tag)
	{
		return groups.Find(x => x.Tag == tag).Root;
	}

	StageObjEvent Obj(Place g, Transform parent, string spec)
	{
		string name, method, arg;
		Parse(spec, out name, out method, out arg);
		int i = g.Slots++;
		var e = K.StageObj(name, parent, null, null, new Vector3(-200f + i % 3 * 200f, 400f - i / 3 * 200f, 0f), new Vector2(160f, 160f));
		if (method != null)
			e.upevent.Add(Del(Manager, method, arg));
		return e;
	}

	void OuterDoor(Place g)
	{
		Obj(g, g.Root, "ElevatorCall=OnElevatorButton");
		var door = K.Add<ElevatorDoor>("ElevatorDoor", g.Back);
		K.Set(door, "doors", new List<TweenPosition>());
		Door("DoorL", door.transform, -100f, false);
		Door("DoorR", door.transform, 100f, false);
		Obj(g, door.transform, "エレベータ内=OnElevator");
	}

	/// <summary>The in-elevator door ("In"): doors 1-2 close (the close finish reports to the Elevator), 3-4 open.</summary>
	void InnerDoor(Place g)
	{
		var door = K.Add<ElevatorDoor>("ElevatorDoorIn", g.Back);
		K.Set(door, "doors", new List<TweenPosition>());
		bool closed = g.Tag.Contains("イベント用");   // the event ride starts with its doors shut
		Door("Door1", door.transform, -100f, closed).AddOnFinished(elevator.InElevatorCloseFinish);
		Door("Door2", door.transform, 100f, closed);
		Door("Door3", door.transform, -100f, !closed).AddOnFinished(elevator.InElevatorOpenFinish);
		Door("Door4", door.transform, 100f, !closed);
	}

	static TweenPosition Door(string name, Transform parent, float x, bool hidden)
	{
		var go = K.Obj(name, parent);
		if (hidden)
			K.Hide(go);
		var t = Tween<TweenPosition>(go);
		t.to = new Vector3(x, 0f, 0f);
		return t;
	}

	// ---- close-ups ----

	/// <summary>The close-up prefab "Up"+X with its triggers; UpScreenGroup instantiates and wires it.</summary>
	public GameObject Up(string x, string triggers)
	{
		var view = K.Obj("Up" + x, prefabs);
		view.AddComponent<UILabel>().text = "Up" + x;
		up.GetUpObjEvent.Add(new UpScreenGroup.UpObjEvent { prefabs = view });
		int i = 0;
		foreach (var spec in Words(triggers))
		{
			string name, method, arg;
			Parse(spec, out name, out method, out arg);
			K.Trigger(name, view.transform, new Vector3(-200f + i % 3 * 200f, 300f - i / 3 * 150f, 0f), new Vector2(160f, 120f));
			i++;
			if (method != null)
				Wire(view, name, Del(Manager, method, arg));
		}
		return view;
	}

	/// <summary>Binds a trigger of a close-up (by name, any view) to a handler, as UpScreenGroup's event list does.</summary>
	public void Wire(GameObject view, string trigger, EventDelegate release)
	{
		var entry = up.GetUpObjEvent.Find(e => e.prefabs == view);
		var ev = new UpScreenGroup.UpObjEvent.Event { objname = trigger };
		ev.release.Add(release);
		entry.upevent.Add(ev);
	}

	/// <summary>The doll's parts in the bag's close-up "UpDollBag", hidden until DollActive shows them (names separated by spaces).</summary>
	public void Doll(string parts)
	{
		var bag = up.GetUpObjEvent.Select(e => e.prefabs).FirstOrDefault(v => v.name == "UpDollBag") ?? Up("DollBag", string.Empty);
		int i = 0;
		foreach (var part in Words(parts))
			K.Hide(K.Trigger(part, bag.transform, new Vector3(-300f + i++ * 100f, -300f, 0f)).gameObject);
	}

	/// <summary>A fridge in the close-up: "RefrigeratorClose" (tap: Refrigerator.ActiveChange) and "RefrigeratorOpen".</summary>
	public Refrigerator Fridge(GameObject view)
	{
		var fridge = view.AddComponent<Refrigerator>();
		var close = K.Trigger("RefrigeratorClose", view.transform, new Vector3(0f, -300f, 0f));
		var open = K.Trigger("RefrigeratorOpen", view.transform, new Vector3(0f, -420f, 0f));
		close.onRelease.Add(K.Call(fridge, "ActiveChange"));
		open.onRelease.Add(K.Call(fridge, "ActiveChange"));
		K.Set(fridge, "close", close.gameObject);
		K.Set(fridge, "open", open.gameObject);
		return fridge;
	}

	/// <summary>A ghost (a label "幽霊") that may pop up when the close-up opens (RandomGhost; its tweens chain through the finish methods).</summary>
	public RandomGhost Ghost(GameObject view)
	{
		var ghost = K.Add<RandomGhost>("RandomGhost", view.transform);
		var image = K.Label("GhostImage", ghost.transform, "幽霊").gameObject;
		Tween<TweenPosition>(image).onFinished.Add(K.Call(ghost, "TweenPosFinish"));
		var alpha = Tween<TweenAlpha>(image);
		alpha.from = 0f;
		alpha.onFinished.Add(K.Call(ghost, "TweenAlphaFinish"));
		K.Set(ghost, "obj", image);
		return ghost;
	}

	// ---- UI ----

	void BuildToolBar()
	{
		var bar = K.Add<ToolBar>("ToolBar", UI.transform);
		var top = new ToolBar.Top();
		var topObj = K.Obj("ToolTop", bar.transform, pos: new Vector3(0f, 520f, 0f));
		K.Set(top, "obj", topObj);
		K.Set(top, "stage_label", K.Label("StageLabel", topObj.transform, string.Empty));
		K.Button("MenuButton", topObj.transform, UI, "OnMenu", new Vector3(250f, 0f, 0f));

		var bottom = new ToolBar.Bottom();
		var bottomObj = K.Obj("ToolBottom", bar.transform, pos: new Vector3(0f, -520f, 0f));
		var anchor = bottomObj.AddComponent<UIAnchor>();
		anchor.side = UIAnchor.Side.Bottom;
		anchor.uiCamera = uiCamera;
		K.Set(bottom, "obj", bottomObj);
		K.Set(bottom, "leftarrow", Arrow("ArrowLeft", bar, bottomObj.transform, -250f));
		K.Set(bottom, "rightarrow", Arrow("ArrowRight", bar, bottomObj.transform, 250f));
		K.Set(bottom, "roomout_button", K.Hide(K.Trigger("RoomOut", bottomObj.transform).gameObject));

		var floor = K.Hide(K.Obj("FloorPanel", bar.transform, pos: new Vector3(0f, 400f, 0f)));
		K.Set(bar, "floorlabel", K.Label("FloorLabel", K.Obj("FloorWindow", floor.transform).transform, string.Empty));
		K.Set(bar, "top", top);
		K.Set(bar, "bottom", bottom);
		K.Set(UI, "toolbar", bar);
	}

	static UISprite Arrow(string name, ToolBar bar, Transform parent, float x)
	{
		var button = K.Button(name, parent, bar, "OnArrow", new Vector3(x, 0f, 0f));
		button.onClick[0].parameters = new[] { new EventDelegate.Parameter(button.transform) };
		return button.gameObject.AddComponent<UISprite>();
	}

	void BuildMenu()
	{
		var menu = K.Add<Menu>("Menu", UI.transform);
		var window = K.Hide(K.Obj("MenuWindow", menu.transform));
		var slide = Tween<TweenPosition>(window);
		slide.from = new Vector3(0f, -Screen.y, 0f);
		slide.duration = 0.25f;
		K.Set(menu, "menuobj", window);
		K.Set(menu, "menubgcoll", K.Hide(K.Obj("MenuBg", menu.transform, pos: Vector3.forward)));
		K.Set(menu, "closebutton", K.Hide(K.Button("MenuClose", window.transform, UI, "OnMenuClose").gameObject));
		K.Set(menu, "stage_label", K.Sprite("MenuStage", window.transform, string.Empty));
		K.Button("Hint", window.transform, UI, "OnHint").onClick.Add(K.Call(menu, "OnHint"));
		K.Button("MenuTitle", window.transform, menu, "OnTitle");
		K.Button("MenuStageSelect", window.transform, menu, "OnStageSelect");
		K.Button("MenuReport", window.transform, menu, "OnReport");
		var hint = K.Obj("HintWebView", menu.transform, pos: new Vector3(0f, 300f, 0f));
		hint.AddComponent<WebViewObject>();
		K.Set(menu, "hint", hint.AddComponent<HintWebView>());
		K.Set(UI, "menu", menu);
	}

	void BuildTutorial()
	{
		var tutorial = K.Add<TutorialInfo>("Tutorial", UI.transform);
		var pages = K.Hide(K.Obj("TutorialPages", tutorial.transform));
		K.Set(tutorial, "pageobj", pages);
		K.AddTo(tutorial, "pagelist", K.Label("TutorialPage1", pages.transform, "チュートリアル 1/2").gameObject);
		var second = K.Label("TutorialPage2", pages.transform, "チュートリアル 2/2");
		second.alpha = 0f;
		K.AddTo(tutorial, "pagelist", second.gameObject);
		K.Set(tutorial, "next_button", K.Button("TutorialNext", pages.transform, tutorial, "OnNext").gameObject);
		K.Set(tutorial, "prev_button", K.Hide(K.Button("TutorialPrev", pages.transform, tutorial, "OnPrev").gameObject));
		K.Set(tutorial, "close_button", K.Hide(K.Button("TutorialClose", tutorial.transform, tutorial, "OnClose").gameObject));
		var doll = K.Label("DollTutorial", tutorial.transform, "人形の共鳴");
		K.Hide(doll.gameObject);
		doll.alpha = 0f;
		var fade = Tween<TweenAlpha>(doll.gameObject);
		fade.from = 0f;
		fade.onFinished.Add(K.Call(tutorial, "DollFinish"));
		K.Set(tutorial, "dollobj", fade);
		Layer(pages, tutorial.transform, 40);
		Layer(doll.gameObject, doll.transform, 40);
		K.Set(UI, "tutorial", tutorial);
	}

	void BuildTextWindow(Transform root)
	{
		var window = K.Add<TextWindow>("TextWindow", root);
		K.Set(window, "facedata", window.gameObject.AddComponent<FaceData>());
		var frame = K.Button("TextFrame", window.transform, window, "OnTextWindowFrame", new Vector3(0f, -400f, 0f), new Vector2(600f, 250f)).gameObject;
		K.Set(window, "textwindow", frame);
		K.Set(window, "textlabel", K.Label("TextLabel", frame.transform, string.Empty));
		K.Set(window, "sendbtn", K.Button("TextNext", frame.transform, window, "OnNextText", new Vector3(250f, -100f, 0f)).gameObject);
		var close = K.Button("TextClose", frame.transform, window, "OnTextWindowClose", new Vector3(250f, -100f, 0f)).gameObject;
		K.Label("TextCloseLabel", close.transform, "閉じる");
		K.Set(window, "closebtn", close);
		K.Set(window, "next", K.Sprite("TextNextMark", frame.transform, string.Empty).gameObject);
		var mask = K.Obj("TextMask", window.transform);
		K.Set(window, "ui_collbg", mask);
		foreach (var side in new[] { "Left", "Right" })
		{
			var plate = K.Add<CharacterPlate>("Plate" + side, frame.transform);
			var name = new TextPlate.NamePlate();
			var nameObj = K.Sprite("NamePlate" + side, plate.transform, string.Empty).gameObject;
			K.Label("Speaker" + side, nameObj.transform, string.Empty);
			K.Set(name, "obj", nameObj);
			foreach (var speaker in Speakers)
			{
				var chara = K.Add<CharacterBase>(speaker, plate.transform);
				var sprite = chara.gameObject.AddComponent<UI2DSprite>();
				K.Set(chara, "character", sprite);
				K.Set(chara, "face", sprite);
				K.Set(chara, "nameplate", name);
				K.AddTo(plate, "charalist", new CharacterPlate.Characters { tag = speaker, character = chara });
			}
			K.AddTo(window, "textplate", plate);
		}
		Layer(mask, window.transform, 10);
	}

	void BuildItems(Transform root)
	{
		var items = K.Add<ItemManager>("ItemManager", root);
		var boxes = K.Obj("ItemBoxes", items.transform, pos: new Vector3(0f, -540f, 0f)).transform;
		K.Set(items, "itembox_obj", boxes);
		var atlas = K.Add<UIAtlas>("ItemAtlas", items.transform);
		foreach (var s in ItemSprites)
			atlas.spriteList.Add(new UISpriteData { name = s });
		for (int i = 1; i <= 5; i++)
		{
			var button = K.Button("Item" + i, boxes, null, null, new Vector3(-300f + i * 100f, 0f, 0f));
			var box = button.gameObject.AddComponent<ItemBox>();
			button.onClick.Add(K.Call(box, "OnItem"));
			var sprite = button.gameObject.AddComponent<UISprite>();
			sprite.atlas = atlas;
			sprite.spriteName = ItemSprites[0];
			K.Set(box, "item", sprite);
			K.Set(box, "active_frame", K.Hide(K.Sprite("Item" + i + "Frame", button.transform, "UI(アイテム枠)").gameObject).GetComponent<UISprite>());
		}
		var resonance = K.Add<DollResonance>("Resonance", boxes);
		K.Set(resonance, "resonance_color", new List<Color> { Color.red, Color.yellow });
		var light = K.Sprite("ResonanceLight", resonance.transform, "UI(共鳴)").gameObject;
		K.Set(resonance, "light", Tween<TweenAlpha>(light));
	}

	void BuildClear(Transform root)
	{
		var clear = K.Add<StageClear>("StageClear", root);
		var bg = K.Hide(K.Obj("ClearBgColl", clear.transform, pos: Vector3.forward));
		K.Set(clear, "bgcoll", bg);
		var panel = K.Obj("ClearPanel", clear.transform);
		var button = K.Button("ClearButton", panel.transform, clear, "OnClear");
		K.Set(clear, "clearobj", new StageClear.ClearObj {
			obj = panel,
			bg = K.Add<UI2DSprite>("ClearBg", panel.transform).gameObject,
			button = button.gameObject.AddComponent<UI2DSprite>() });
		K.Set(clear, "stagenumber", K.Sprite("ClearStage", panel.transform, string.Empty));
		var joint = K.Obj("ClearMenu", panel.transform);
		K.Set(clear, "jointobj", joint);
		var buttons = new[] { "Next=OnNext", "Retry=OnRetry", "Title=OnHome", "StageSelect=OnStageSelect", "Review=OnReview",
			"Report=OnReport", "MoreApp=OnMoreApp", "Share=OnShare" };
		for (int i = 0; i < buttons.Length; i++)
		{
			var p = buttons[i].Split('=');
			K.Button(p[0], joint.transform, clear, p[1], new Vector3(0f, 200f - i * 80f, 0f));
		}
		Layer(bg, clear.transform, 50);
	}

	// ---- finish ----

	/// <summary>Orders the groups (a location's together, as the toolbar's arrows need) and lets StageGroup collect them before it wakes.</summary>
	void Finish()
	{
		var order = groups.Select(g => g.Location).Distinct().ToList();
		var sorted = groups.OrderBy(g => order.IndexOf(g.Location)).ToList();   // stable within a location
		for (int i = 0; i < sorted.Count; i++)
			sorted[i].Root.name = i.ToString("d2") + " " + sorted[i].Tag;
		stage.GetComponent<StageGroup>().Init();
	}

	// ---- helpers ----

	/// <summary>A blocker and the panel over it, as NGUI's depths stack them: the blocker covers the screen at
	/// depth, every collider of the panel lies above it (the text window 10, menu 20, share and camera views 30,
	/// tutorial and doll dialog 40, clear panel 50; a stage's own panels below the text window).</summary>
	public static void Layer(GameObject blocker, Transform panel, int depth)
	{
		foreach (var c in panel.GetComponentsInChildren<Collider2D>(true))
			K.Depth(c.gameObject, depth + 1);
		K.Depth(K.Collider(blocker, Screen).gameObject, depth);
	}

	/// <summary>A tween on the object, stopped until a script plays it (a blank sprite shows its fade).</summary>
	public static T Tween<T>(GameObject go) where T : UITweener
	{
		var t = go.AddComponent<T>();
		t.enabled = false;
		return t;
	}

	/// <summary>An object with a blank sprite and a stopped tween, under parent (for a stage's own effects).</summary>
	public static T Tween<T>(string name, Transform parent) where T : UITweener
	{
		var go = K.Obj(name, parent);
		K.Renderer(go, new Vector2(200f, 200f));
		return Tween<T>(go);
	}

	static EventDelegate Del(MonoBehaviour target, string method, string arg = null)
	{
		var d = K.Call(target, method);
		if (arg != null)
			d.parameters = new[] { new EventDelegate.Parameter(arg) };
		return d;
	}

	static IEnumerable<string> Words(string text)
	{
		return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
	}

	static void Parse(string spec, out string name, out string method, out string arg)
	{
		var p = spec.Split('=');
		name = p[0];
		method = null;
		arg = null;
		if (p.Length > 1)
		{
			var m = p[1].Split(':');
			method = m[0];
			arg = m.Length > 1 ? m[1] : null;
		}
		else if (name.StartsWith("Room") || name.StartsWith("Plate"))
		{
			method = name.StartsWith("Room") ? "OnCorridorDoor" : "OnCorridorDoorPlate";
			arg = name;
		}
	}
}
