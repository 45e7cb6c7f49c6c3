// The title, the review prompt and the language list, played through the player stand-in.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit makes one instance per test, so each test starts its own player on a unique temp folder.
/// It keeps what that start printed, so assertions can check the title as it first loaded.
/// </summary>
public class TitleTests : IDisposable
{
	readonly PlayerHost player = new PlayerHost();
	readonly string data = Path.Combine(Path.GetTempPath(), "hotel-title-" + Guid.NewGuid().ToString("N"));
	readonly string first;

	public TitleTests()
	{
		// Start's return value is the output of the first title load, and the launch tests below
		// read it.
		first = player.Start(data);
	}

	public void Dispose()
	{
		player.Stop();
		try { Directory.Delete(data, true); } catch (Exception) { }
	}

	/// <summary>
	/// Returns the names on the last "tap: " line, meaning what can be tapped after the latest
	/// action; earlier tap lines are ignored. Example: "tap: Start, Select" gives {"Start",
	/// "Select"}. Last throws if the output has no tap line.
	/// </summary>
	internal static string[] Taps(string output)
	{
		var line = output.Split('\n').Last(l => l.StartsWith("tap: "));
		return line.Substring(5).Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>Loads the title again (through the stage select), so settings read on load apply.</summary>
	string ReloadTitle()
	{
		player.Do("tap Select");
		// Back's output holds the lines printed by the reloaded title.
		return player.Do("tap Back");
	}

	[Fact]
	public void TitleFadesInWithMusicAndBanner()
	{
		Assert.Contains("scene: Title", first);
		Assert.Contains("music: タイトル", first);
		// 広告オフ（既定）の時は下段バナーが出る
		Assert.Contains("webview: 下段バナー shown", first);
		// フェードは黒（アルファ 1）から明るくなって消えている
		var fade = Singleton<FadeManager>.Instance.transform.Find("Fade");
		Assert.NotNull(fade);
		Assert.False(fade.gameObject.activeSelf);
		Assert.Equal(0f, fade.GetComponent<UIWidget>().alpha);
		Assert.Contains("Start", Taps(first));
		Assert.Contains("Select", Taps(first));
		Assert.Contains("Osusume", Taps(first));
	}

	[Fact]
	public void StartLoadsStage01()
	{
		var output = player.Do("tap Start");
		Assert.Contains("sound: タップ", output);
		Assert.Contains("scene: Stage01", output);
		Assert.Equal("Stage01", Application.loadedLevelName);
	}

	[Fact]
	public void SelectOpensStageSelect()
	{
		var output = player.Do("tap Select");
		Assert.Contains("scene: StageSelect", output);
		Assert.Contains("label Stage1Label: ステージ1", output);
	}

	[Fact]
	public void ActPackageShowsWhenAllowedAndCloses()
	{
		// The ad package is absent on a plain launch. With ad on and veldetroRate at 10, the
		// reloaded title loads adview.php with os and version from the server and shows it in
		// place of the bottom banner, with ActClose tappable.
		Assert.DoesNotContain("ActWebView", first);
		player.Do("pref ad on");
		player.Do("pref veldetroRate 10");
		var output = ReloadTitle();
		Assert.Contains("webview: ActWebView load " + player.Server.Url + "adview.php?os=android&version=102", output);
		Assert.Contains("server: GET /hotel/adview.php?os=android&version=102", output);
		Assert.Contains("webview: ActWebView shown", output);
		Assert.DoesNotContain("webview: 下段バナー shown", output);
		Assert.Contains("ActClose", Taps(output));

		// Closing plays the close sound, hides the view and drops ActClose from the tap list.
		output = player.Do("tap ActClose");
		Assert.Contains("sound: 閉じる", output);
		Assert.Contains("webview: ActWebView hidden", output);
		Assert.DoesNotContain("ActClose", Taps(output));
	}

	[Fact]
	public void ReviewOpensTheStore()
	{
		Assert.Contains("Review", Taps(first));
		// Review opens the store page for the package name and saves レビュー as 1; Review and Later
		// then both leave the tap list.
		var output = player.Do("tap Review");
		Assert.Contains("url: market://details?id=" + PlayerHost.PackageName, output);
		Assert.Equal(1, PlayerPrefs.GetInt("レビュー", 0));
		Assert.DoesNotContain("Review", Taps(output));
		Assert.DoesNotContain("Later", Taps(output));
	}

	[Fact]
	public void ReviewLaterHidesThePrompt()
	{
		// Later hides the prompt as Review does, but opens no URL.
		var output = player.Do("tap Later");
		Assert.DoesNotContain("url: ", output);
		Assert.DoesNotContain("Review", Taps(output));
		Assert.DoesNotContain("Later", Taps(output));
	}

	[Fact]
	public void LanguageListFillsAndSetsTheLanguage()
	{
		// The list holds English and Japanese and starts on English. One tap moves it to Japanese,
		// which both the label and Localization.language reflect.
		var list = GameObject.Find("Language").GetComponent<UIPopupList>();
		Assert.Equal(new[] { "English", "Japanese" }, list.items.ToArray());
		Assert.Equal("English", list.value);
		Assert.Contains("label LanguageLabel: English", first);

		var output = player.Do("tap Language");
		Assert.Contains("label LanguageLabel: Japanese", output);
		Assert.Equal("Japanese", Localization.language);
	}
}
