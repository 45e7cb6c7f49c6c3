// Tests of the game's own classes that were missing from the first commit (src/), run on the
// engine stand-in: Session, FadeManager, TextData, SceneManager and AdManager.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Object = UnityEngine.Object;

public class GameClassesTests : IDisposable
{
	/// <summary>
	/// Collects Host.Report lines. The handler is removed in Dispose so later instances' reports
	/// don't land in this list.
	/// </summary>
	readonly List<string> reports = new List<string>();
	readonly string datapath = Path.Combine(Path.GetTempPath(), "GameClassesTests-" + Guid.NewGuid().ToString("N"));

	public GameClassesTests()
	{
		Directory.CreateDirectory(datapath);
		Host.DataPath = datapath;
		Host.Reset();
		// Scene loads do nothing by default; DarklyLoadsTheNamedSceneAfterTheFade swaps in a
		// recorder.
		Host.SceneBuilder = _ => { };
		Host.Report += reports.Add;
		// Session is used through static calls, so flags left by an earlier test are cleared
		// first.
		Session.AllDelete();
	}

	public void Dispose()
	{
		Host.Report -= reports.Add;
		Host.Reset();
		Directory.Delete(datapath, true);
	}

	#region Session

	[Fact]
	public void SessionFlagsAreDeletedWhenTheStageManagerIsDestroyed()
	{
		var manager = new GameObject("GameManager05").AddComponent<GameManager05>();
		Session.SetBoolean("箱確認", true);
		Assert.True(Session.GetBoolean("箱確認"));

		// Destroying the GameObject that holds GameManager05 deletes the session flags.
		Object.DestroyImmediate(manager.gameObject);

		Assert.False(Session.GetBoolean("箱確認"));
	}

	#endregion

	#region FadeManager

	[Fact]
	public void DarklyLoadsTheNamedSceneAfterTheFade()
	{
		var loaded = new List<string>();
		Host.SceneBuilder = loaded.Add;
		FadeManager.SetActive(false, 0);
		var fade = Singleton<FadeManager>.Instance;

		// With a 1.0 fade, nothing is loaded after 0.5. After a further 1.0 (1.5 in all), exactly
		// "StageSelect" is loaded and is the loaded level name.
		fade.StartCoroutine(fade.Darkly("StageSelect", 1.0f, null));
		Host.Run(0.5f);
		Assert.Empty(loaded);

		Host.Run(1.0f);
		Assert.Equal(new[] { "StageSelect" }, loaded);
		Assert.Equal("StageSelect", Application.loadedLevelName);
	}

	[Fact]
	public void TransFadeRunsItsActionAtFullColour()
	{
		FadeManager.SetActive(false, 0);
		var fade = Singleton<FadeManager>.Instance;
		// The fade's widget is the child named "Fade". The action records its colour at the moment
		// it runs.
		var widget = fade.transform.Find("Fade").GetComponent<UIWidget>();
		Color? atAction = null;

		// Fade 0.5, then the action, then 0.5 back. At 0.25 the action has not run. By 0.75 it saw
		// opaque red (1,0,0,1). By 1.75 the widget's object is inactive.
		fade.StartCoroutine(fade.TransFade(0.5f, () => atAction = widget.color, Color.red, 0.5f));
		Host.Run(0.25f);
		Assert.Null(atAction);

		Host.Run(0.5f);
		Assert.Equal(new Color(1, 0, 0, 1), atAction);

		Host.Run(1.0f);
		Assert.False(widget.gameObject.activeSelf);
	}

	#endregion

	#region TextData

	[Fact]
	public void TextLoaderJoinsPlusLinesToTheEntryBeforeAndSplitsDoubleSemicolons()
	{
		GameDataExtension.LoadSetting();
		var stagetext = GameDataExtension.Data.StageText;
		// Entries already loaded are counted, so the test file's entry sits at index count, and
		// the finally block removes only what this test added.
		int count = stagetext.GetData.Count;
		string resources = Host.ResourcesPath;
		string dir = Path.Combine(datapath, "Resources");
		Directory.CreateDirectory(Path.Combine(dir, "Text", "Test"));
		// The fields are name, face, 有/無, 右/左 and text. ";;" becomes a newline in the text, and
		// the "+" line is added to 会話 as a second line. Here 有 gives Icon, 無 gives Name, 右 gives
		// Right and 左 gives Left.
		File.WriteAllText(Path.Combine(dir, "Text", "Test", "01.txt"),
			"会話=みそら,通常,有,右,一行目;;二行目\n+クリス,笑顔,無,左,続き\n");
		Host.ResourcesPath = dir;
		try
		{
			GameDataExtension.LoadResourceStageText("Text/Test");
			var lines = stagetext.GetData[count].Text["会話"].LineData;

			Assert.Equal(2, lines.Count);
			Assert.Equal("一行目\n二行目", lines[0].text);
			Assert.Equal(TextPlate.PlateType.Icon, lines[0].platetype);
			Assert.Equal(TextPlate.PointType.Right, lines[0].pointtype);
			Assert.Equal("クリス", lines[1].platename);
			Assert.Equal(TextPlate.PlateType.Name, lines[1].platetype);
			Assert.Equal(TextPlate.PointType.Left, lines[1].pointtype);
		}
		finally
		{
			Host.ResourcesPath = resources;
			stagetext.GetData.RemoveRange(count, stagetext.GetData.Count - count);
		}
	}

	[Fact]
	public void TextDataSkipsLinesContainingDoubleSlash()
	{
		var text = new TextData();
		text.WriteData("鍵=みそら,通常,有,右,開いた\n鍵2=みそら,通常,有,右,http://example\n");

		Assert.Single(text.GetText(0, "鍵"));
		Assert.Throws<KeyNotFoundException>(() => text.GetText(0, "鍵2"));
	}

	[Fact]
	public void TextDataDropsEntriesWithFewerThanFiveFields()
	{
		var text = new TextData();
		// The '+' splits this into two lines. The first has only three fields and is dropped,
		// leaving the one with text "開いた".
		text.WriteData("鍵=みそら,通常,有+みそら,通常,有,右,開いた\n");

		var lines = text.GetText(0, "鍵");
		Assert.Single(lines);
		Assert.Equal("開いた", lines[0].text);
	}

	[Fact]
	public void TextDataFallsBackToTheLastFile()
	{
		var text = new TextData();
		text.WriteData("鍵=みそら,通常,有,右,最初のファイル\n");
		text.WriteData("袋アップ=みそら,通常,有,右,最後のファイル\n");

		// 袋アップ is only in the second file written, and file 0 still finds it through the fallback
		// to the last file.
		Assert.Equal("最後のファイル", text.GetText(0, "袋アップ")[0].text);
	}

	#endregion

	#region SceneManager

	[Fact]
	public void SceneManagerGivesTheStageNumberAndTheNextScene()
	{
		Application.LoadLevel("Stage03");
		// One step lets the level change take effect before Init reads the loaded level.
		Host.Step();

		SceneManager.Init();

		// NowSceneID is zero-based, so Stage03 gives 2, and the next scene is Stage04.
		Assert.Equal(3, SceneManager.NowSceneID + 1);
		Assert.Equal("Stage04", SceneManager.NextSceneName);
	}

	[Fact]
	public void SceneManagerHasNoNextSceneAfterTheLastStage()
	{
		Application.LoadLevel("Stage10");
		Host.Step();

		SceneManager.Init();

		Assert.Equal(10, SceneManager.NowSceneID + 1);
		// Stage10 is the last stage, so there is no next name, only "None".
		Assert.Equal("None", SceneManager.NextSceneName);
	}

	#endregion

	#region AdManager

	[Fact]
	public void AdManagerShowsAndHidesABannerByName()
	{
		var ads = new GameObject("AdManager").AddComponent<AdManager>();

		ads.BannerShow("下段バナー");
		ads.BannerHide("下段バナー");

		Assert.Equal(new[] { "webview: 下段バナー shown", "webview: 下段バナー hidden" }, Visibility());
	}

	[Fact]
	public void AdManagerHidesEveryBannerWhenNoNameIsGiven()
	{
		var ads = new GameObject("AdManager").AddComponent<AdManager>();
		ads.BannerShow("下段バナー");
		ads.BannerShow("アップ画面下段バナー");
		// The report list is cleared so only the nameless hide's lines are compared; they come in
		// the order the banners were shown.
		reports.Clear();

		ads.BannerHide();

		Assert.Equal(new[] { "webview: 下段バナー hidden", "webview: アップ画面下段バナー hidden" }, Visibility());
	}

	[Fact]
	public void AdManagerShowsBackOnlyTheRectanglesTheNamelessHideTurnedOff()
	{
		var ads = new GameObject("AdManager").AddComponent<AdManager>();
		ads.RectangleShow("メニュー内レクタングル");
		// An empty name hides every rectangle. A later empty-name show brings back only the ones
		// that hide turned off.
		ads.RectangleHide(string.Empty);
		reports.Clear();

		ads.RectangleShow(string.Empty);

		Assert.Equal(new[] { "webview: メニュー内レクタングル shown" }, Visibility());
	}

	/// <summary> The web views' shown/hidden lines, in order. </summary>
	string[] Visibility()
	{
		// Keeps only the lines that start with "webview: " and end in " shown" or " hidden", in
		// report order.
		return reports.FindAll(l => l.StartsWith("webview: ") && (l.EndsWith(" shown") || l.EndsWith(" hidden"))).ToArray();
	}

	#endregion
}
