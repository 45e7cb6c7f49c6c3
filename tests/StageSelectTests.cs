// The stage select, played through the player stand-in.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit builds a new instance of this class for each test, so every test gets a fresh player
/// started on its own temp folder, and Dispose stops that player and removes the folder afterward.
/// </summary>
public class StageSelectTests : IDisposable
{
	readonly PlayerHost player = new PlayerHost();
	/// <summary>
	/// The Guid in "N" format is 32 hex digits with no dashes, which keeps the folder names of
	/// separate instances apart.
	/// </summary>
	readonly string data = Path.Combine(Path.GetTempPath(), "hotel-select-" + Guid.NewGuid().ToString("N"));

	public StageSelectTests()
	{
		player.Start(data);
	}

	public void Dispose()
	{
		player.Stop();
		// Errors while deleting are swallowed, so a folder that can't be removed doesn't fail a
		// test whose assertions have already passed.
		try { Directory.Delete(data, true); } catch (Exception) { }
	}

	[Fact]
	public void UnlockedStageOpensLockedIsGrey()
	{
		// Only stage 3's flag is set. Stage 2 stays locked, so each stage button follows its own
		// flag rather than every stage below a cleared one opening.
		player.Do("pref ステージ3_クリア 1");
		var output = player.Do("tap Select");
		var taps = TitleTests.Taps(output);
		Assert.Contains("Stage1", taps);
		Assert.Contains("Stage3", taps);
		Assert.DoesNotContain("Stage2", taps);
		Assert.Contains("label Stage2Label: ステージ2 (grey)", output);
		Assert.Contains("label Stage3Label: ステージ3", output);
		Assert.DoesNotContain("label Stage3Label: ステージ3 (grey)", output);
		// A locked stage shows in two ways: a grey sprite tint and a disabled collider.
		Assert.Equal(Color.gray, GameObject.Find("Stage2").GetComponent<UI2DSprite>().color);
		Assert.False(GameObject.Find("Stage2").GetComponent<Collider2D>().enabled);

		output = player.Do("tap Stage2");
		// Tapping a locked stage gives an error line and leaves the scene on StageSelect.
		Assert.Contains("error: 'Stage2' can't be tapped", output);
		Assert.Equal("StageSelect", Application.loadedLevelName);

		output = player.Do("tap Stage3");
		Assert.Contains("sound: タップ", output);
		Assert.Contains("scene: Stage03", output);
		Assert.Equal("Stage03", Application.loadedLevelName);
	}

	[Fact]
	public void FirstStageIsAlwaysOpen()
	{
		player.Do("tap Select");
		// With no prefs set, opening the select still leaves ステージ1_クリア at 1, so stage 1 never
		// starts locked.
		Assert.Equal(1, PlayerPrefs.GetInt("ステージ1_クリア", 0));
		var output = player.Do("tap Stage1");
		Assert.Contains("scene: Stage01", output);
	}

	[Fact]
	public void BackReturnsToTitle()
	{
		player.Do("tap Select");
		var output = player.Do("tap Back");
		Assert.Contains("scene: Title", output);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.Contains("Start", TitleTests.Taps(output));
	}
}
