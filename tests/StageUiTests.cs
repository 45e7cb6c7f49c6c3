// The clear panel and the menu, played through the player stand-in on stages 1 and 2.
using System.Reflection;
using UnityEngine;
using Xunit;

public class StageUiTests
{
	[Fact]
	public void ClearPanelUnlocksLogsAndLinks()
	{
		using (var play = new StagePlay())
		{
			// The review link is read from a pref, so setting it before the clear lets the Review
			// button's URL be checked against a known value.
			play.Do("pref reviewurl market://details?id=hotel");
			play.ClearStage1();
			// Clearing stage 1 sets the next stage's flag, which is the flag the stage select
			// reads to open stage 2.
			Assert.Equal(1, PlayerPrefs.GetInt("ステージ2_クリア"));
			// The clear is also posted to the server: hash may be any digits, os is 1 and
			// clearstage is the stage just cleared.
			Assert.Matches("server: POST /hotel/clear_update.php \\[hash=\\d+ os=1 clearstage=1\\]", play.Log);
			Assert.Contains("url: market://details?id=hotel", play.Do("tap Review"));
			Assert.Contains("url: mailto:bugreport@support.example?subject=", play.Do("tap Report"));
			Assert.Contains("ad: more apps", play.Do("tap MoreApp"));
			Assert.Contains("scene: Stage02", play.Do("tap Next"));
		}
	}

	/// <summary>
	/// Each row taps one clear-panel button and expects the scene it loads; Retry reloads the stage
	/// that was just cleared.
	/// </summary>
	[Theory]
	[InlineData("Retry", "scene: Stage01")]
	[InlineData("Title", "scene: Title")]
	[InlineData("StageSelect", "scene: StageSelect")]
	public void ClearPanelLeaves(string button, string scene)
	{
		using (var play = new StagePlay())
		{
			play.ClearStage1();
			Assert.Contains(scene, play.Do("tap " + button));
		}
	}

	[Fact]
	public void MenuOpensShowsHintAndCloses()
	{
		using (var play = new StagePlay())
		{
			play.PlayStage2();
			// With the hint shown, the first MenuClose only hides the hint view and the menu stays
			// open. A second MenuClose is needed to close the menu.
			Assert.Contains("MenuClose", play.Do("tap MenuButton"));
			Assert.Contains("webview: HintWebView shown", play.Do("tap Hint"));
			Assert.Contains("webview: HintWebView hidden", play.Do("tap MenuClose"));
			Assert.Contains("MenuClose", play.Taps);
			play.Do("tap MenuClose");
			Assert.DoesNotContain("MenuClose", play.Taps);
		}
	}

	[Fact]
	public void MenuWithoutAHintViewCloses()
	{
		using (var play = new StagePlay())
		{
			play.PlayStage2();
			// Setting the private hint field to null covers a menu with no hint view. Then a
			// single MenuClose closes the menu outright and also shows an interstitial ad.
			typeof(Menu).GetField("hint", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Object.FindObjectOfType<Menu>(), null);
			play.Do("tap MenuButton");
			Assert.Contains("ad: interstitial", play.Do("tap MenuClose"));
			Assert.DoesNotContain("MenuClose", play.Taps);
		}
	}

	/// <summary>
	/// Each row taps one menu button and expects its output line; MenuReport opens a mail link
	/// instead of changing scene.
	/// </summary>
	[Theory]
	[InlineData("MenuTitle", "scene: Title")]
	[InlineData("MenuStageSelect", "scene: StageSelect")]
	[InlineData("MenuReport", "url: mailto:bugreport@support.example?subject=")]
	public void MenuLeaves(string button, string shown)
	{
		using (var play = new StagePlay())
		{
			play.PlayStage2();
			play.Do("tap MenuButton");
			Assert.Contains(shown, play.Do("tap " + button));
		}
	}
}
