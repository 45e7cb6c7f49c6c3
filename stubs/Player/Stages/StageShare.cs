// Stand-in for the parts of the Unity stage scenes that serve screenshots, sharing and the ad views
// the scene itself carries (StageKit calls Build once the shared UI exists), wired as the scripts
// expect:
// - the menu's "ScreenShot" (Share.OnScreenShot) with its view "ScreenShotView", "ShareOpen"
//   (InfoObject.Init, which starts ShareInfo's download of the share text, then Share.OnSNS) with the
//   panel "SharePanel", and the one "ShareClose" (Share.OnClose) on Share's input blocker;
// - the menu's "CameraShot" (CameraObj.OnScreenShot) with its view "CameraView": "ClipBoard"
//   (CameraObj.OnClipBoardCopy) and "CameraClose";
// - CommonWebView over its base sprite, shown at start (no script calls CommonWebView.Show, so the scene
//   had `automatic` on), and its store-link confirmation prefab with "Yes" and "Close";
// - the act views (VeldeTroWebViewIcon / VeldeTroWebViewbana over "ActiconBase" / "ActbanaBase") and
//   "BannerFrame", which BannerAnchor keeps on top of the bottom banner.
// Art is blank: views carry a label naming them; web view areas are renderers of a size.
using UnityEngine;
using UIInfo;
using K = SceneKit;

public static class StageShare
{
	static readonly Vector2 Screen = new Vector2(640f, 1136f);

	public static void Build(StageKit kit)
	{
		var root = K.Find("UI Root").transform;
		var main = K.Find("Main Camera").GetComponent<Camera>();
		var menu = kit.UI.GetMenu;
		var window = ((GameObject)K.Get(menu, "menuobj")).transform;

		BuildShare(root, menu, window);
		BuildCamera(root, window);
		BuildWebView(root);
		BuildActViews();

		// 広告バナーの上端: BannerAnchor places it (stage camera's world) above the bottom banner
		var frame = K.Obj("BannerFrame", (Transform)null);
		K.Renderer(frame, new Vector2(Screen.x, 4f));
		var anchor = frame.AddComponent<BannerAnchor>();
		anchor.type = BannerAnchor.Type.Sprite2D;
		anchor.point = BannerAnchor.Point.BottomCenter;
		anchor.main_camera = main;
	}

	/// <summary>Share: the screenshot view and the share panel (ShareInfo under InfoObject), one close button on the blocker.</summary>
	static void BuildShare(Transform root, Menu menu, Transform window)
	{
		var share = K.Add<Share>("Share", root);
		var blocker = K.Hide(K.Obj("ShareBlocker", share.transform, pos: Vector3.back));
		K.Button("ShareClose", blocker.transform, share, "OnClose", new Vector3(250f, 500f, 0f));

		var view = K.Label("ScreenShotView", share.transform, "スクリーンショット").gameObject;
		var shot = new Share.ScreenShotObj();
		K.Set(shot, "obj", view);
		K.Set(shot, "screenshot", K.Add<UI2DSprite>("ScreenShotImage", view.transform));

		var panel = K.Label("SharePanel", share.transform, "シェア").gameObject;
		var shareobj = new Share.ShareObj();
		K.Set(shareobj, "shareobj", panel);

		K.Set(share, "uicoll", blocker);
		K.Set(share, "menu", menu);
		K.Set(share, "screenshot", shot);
		K.Set(share, "shareobj", shareobj);

		// シェア情報: its coroutine runs on the Share object (always active); its object is the panel
		var info = share.gameObject.AddComponent<ShareInfo>();
		K.Set(info, "obj", panel);
		K.Set(info, "screenshot", K.Add<UITexture>("ShareImage", panel.transform));
		var android = K.Hide(K.Obj("ShareAndroid", panel.transform, pos: new Vector3(0f, -300f, 0f)));
		var text = K.Add<UIInput>("ShareText", android.transform);
		text.label = text.gameObject.AddComponent<UILabel>();
		K.Set(info, "android_label", text);
		K.Set(info, "button", new ShareInfo.ShareButton { android = android });
		K.Button("ShareLastShot", panel.transform, info, "OnShare", new Vector3(-120f, -420f, 0f));
		K.Button("ShareTakeShot", panel.transform, info, "OnScreenShotShare", new Vector3(120f, -420f, 0f));

		var infos = share.gameObject.AddComponent<InfoObject>();
		K.Set(infos, "infos", new BaseUIInfo[] { info });
		K.Set(infos, "close", K.Obj("InfoClose", share.transform));   // InfoObject.Init hides it; nothing shows it again

		K.Button("ScreenShot", window, share, "OnScreenShot", new Vector3(-150f, -300f, 0f));
		var open = K.Button("ShareOpen", window, infos, "Init", new Vector3(0f, -300f, 0f));
		open.onClick.Add(K.Call(share, "OnSNS"));
		StageKit.Layer(blocker, share.transform, 30);
	}

	/// <summary>CameraObj: its own screenshot view with the clipboard copy.</summary>
	static void BuildCamera(Transform root, Transform window)
	{
		var camera = K.Add<CameraObj>("CameraObj", root);
		var view = K.Label("CameraView", camera.transform, "カメラ").gameObject;
		K.Set(camera, "obj", view);
		K.Set(camera, "screenshot", K.Add<UI2DSprite>("CameraImage", view.transform));
		K.Button("ClipBoard", view.transform, camera, "OnClipBoardCopy", new Vector3(-120f, -420f, 0f));
		K.Button("CameraClose", view.transform, camera, "OnClose", new Vector3(120f, -420f, 0f));
		K.Button("CameraShot", window, camera, "OnScreenShot", new Vector3(150f, -300f, 0f));
		StageKit.Layer(view, camera.transform, 30);
	}

	/// <summary>CommonWebView over its base sprite; the confirmation is its prefab (instantiated under UIManager).</summary>
	static void BuildWebView(Transform root)
	{
		var web = K.Add<CommonWebView>("CommonWebView", root);
		K.Set(web, "automatic", true);
		K.Renderer(K.Obj("WebViewBase", web.transform), new Vector2(600f, 300f));

		var confirm = K.Add<VeldeTroConfirmation>("Confirmation", K.PrefabHolder("WebViewPrefabs"));
		K.Label("ConfirmationText", confirm.transform, "ストアを開きますか？");
		K.Set(confirm, "bg", K.Add<UI2DSprite>("ConfirmationBg", confirm.transform));
		K.Button("Yes", confirm.transform, confirm, "OnYes", new Vector3(-120f, -100f, 0f));
		K.Button("Close", confirm.transform, confirm, "OnClose", new Vector3(120f, -100f, 0f));
		K.Set(web, "confirmation_prefab", confirm.gameObject);
	}

	/// <summary>The act icon (top left) and banner (top) over their base sprites, in the stage camera's world; they show by themselves.</summary>
	static void BuildActViews()
	{
		var act = K.Obj("ActViews", (Transform)null);
		K.Renderer(K.Obj("ActiconBase", act.transform, pos: new Vector3(-256f, 440f, 0f)), new Vector2(80f, 80f));
		K.Renderer(K.Obj("ActbanaBase", act.transform, pos: new Vector3(0f, 330f, 0f)), new Vector2(640f, 100f));
		var icon = act.AddComponent<VeldeTroWebViewIcon>();
		icon.automaticDisplay = true;
		icon.UrlAdWebViewIcon = ServerExamination.BaseURL + "webview/veldetro/icon.php";
		var bana = act.AddComponent<VeldeTroWebViewbana>();
		bana.automaticDisplay = true;
		bana.UrlAdWebViewbana = ServerExamination.BaseURL + "webview/veldetro/bana.php";
		Android(icon);
		Android(bana);
	}

	/// <summary>The act view's serialized OS (a private enum) set to Android, as in the Android scene.</summary>
	static void Android(MonoBehaviour view)
	{
		K.Set(view, "os", System.Enum.Parse(K.Get(view, "os").GetType(), "Android"));
	}
}
