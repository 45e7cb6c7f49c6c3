// Stand-in for the Unity scene "Title": the objects, components, serialized fields and wiring that
// TitleManager, ActPackage/ActWebView, AdEscapeBaner, Review and LanguageSelection look up. Art is
// blank: buttons are colliders, the act package's web view area is a renderer of a size.
using UnityEngine;
using K = SceneKit;

static class TitleScene
{
	[Scene("Title")]
	static void Build()
	{
		Persistent.Ensure();
		Persistent.MainCamera();

		var root = K.Obj("Title").transform;
		var manager = K.Add<TitleManager>("TitleManager", root);

		// アクト杯: the popup frame with its close button (hidden by ActPackage.Awake) and, beside it,
		// the web view's area (its own object, so its Awake runs and the page can load before Display)
		var act = K.Add<ActPackage>("ActPackage", root);
		var frame = K.Obj("ActFrame", act.transform);
		var view = K.Obj("ActWebView", act.transform, pos: new Vector3(0f, 60f, 0f));
		K.Renderer(view, new Vector2(560f, 760f));
		act.frame = frame;
		act.actwebview = view.AddComponent<ActWebView>();
		K.Button("ActClose", frame.transform, manager, "OnActPackageClose", new Vector3(0f, -400f, 0f));

		var escape = K.Add<AdEscapeBaner>("EscapeBanner", root);
		var osusume = K.Hide(K.Button("Osusume", root, Singleton<AdManager>.Instance, "MoreAppShow", new Vector3(220f, -480f, 0f)).gameObject);

		K.Set(manager, "actpackage", act);
		K.Set(manager, "escape", escape);
		K.Set(manager, "osusume", osusume);

		K.Button("Start", root, manager, "OnStart", new Vector3(0f, -160f, 0f));
		K.Button("Select", root, manager, "OnSelect", new Vector3(0f, -260f, 0f));

		// レビューのお願い
		var prompt = K.Obj("ReviewPrompt", root);
		var review = prompt.AddComponent<Review>();
		K.Set(review, "obj", prompt);
		K.Button("Review", prompt.transform, review, "OnReview", new Vector3(-120f, 200f, 0f));
		K.Button("Later", prompt.transform, review, "OnLaterReview", new Vector3(120f, 200f, 0f));

		// 言語選択
		var language = K.Obj("Language", root, pos: new Vector3(0f, -360f, 0f));
		K.Collider(language, new Vector2(240f, 60f));
		var list = language.AddComponent<UIPopupList>();
		list.textLabel = K.Label("LanguageLabel", language.transform, string.Empty);
		language.AddComponent<LanguageSelection>();
	}
}
