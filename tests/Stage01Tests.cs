// Stage 1 from its opening to the clear panel, played through the player stand-in as a user
// types it. StagePlay is the small driver the stage and stage-UI tests share.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class Stage01Tests
{
	[Fact]
	public void OpeningRunsToTheClearPanel()
	{
		using (var play = new StagePlay())
		{
			play.Do("tap Start");
			play.Talk("ElevatorCall");
			Assert.Contains("label BackGround: 502号室 部屋", play.Log);
			Assert.Contains("label TextLabel: サァ逝キマショウ", play.Log);
			Assert.Contains("label BackGround: 5F エレベーター前", play.Log);
			Assert.Contains("エレベータ内", play.Do("tap ElevatorCall"));
			Assert.Contains("server: POST /hotel/clear_update.php", play.Do("tap エレベータ内"));
			play.Until("ClearButton");
			Assert.Contains("Next", play.Do("tap ClearButton"));
		}
	}
}

/// <summary>Drives a fresh player: commands, the "tap:" list, texts read to their end.</summary>
sealed class StagePlay : IDisposable
{
	readonly PlayerHost player = new PlayerHost();
	readonly string data = Path.Combine(Path.GetTempPath(), "hotel-stage-" + Guid.NewGuid().ToString("N"));
	readonly StringBuilder log = new StringBuilder();

	public string Log { get { return log.ToString(); } }
	public string[] Taps { get; private set; }

	public StagePlay()
	{
		Record(player.Start(data));
	}

	public void Dispose()
	{
		player.Stop();
		try { Directory.Delete(data, true); } catch (Exception) { }
	}

	void Record(string output)
	{
		log.AppendLine(output);
		var line = output.Split('\n').Last(l => l.StartsWith("tap: "));
		Taps = line.Substring(5).Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries);
	}

	public string Do(string command)
	{
		var output = player.Do(command);
		Assert.DoesNotContain("error:", output);
		Record(output);
		return output;
	}

	/// <summary>Waits (a second at a time) until the object can be tapped.</summary>
	public void Until(string name)
	{
		for (int i = 0; i < 10 && !Taps.Contains(name); i++)
			Do("wait 1");
		Assert.Contains(name, Taps);
	}

	/// <summary>Reads the texts (next, close) until the object can be tapped.</summary>
	public void Talk(string name)
	{
		for (int i = 0; i < 80 && !Taps.Contains(name); i++)
			Do(Taps.Contains("TextNext") ? "tap TextNext" : Taps.Contains("TextClose") ? "tap TextClose" : "wait 1");
		Assert.Contains(name, Taps);
	}

	/// <summary>Stage 1 played to its clear panel's buttons.</summary>
	public void ClearStage1()
	{
		Do("tap Start");
		Talk("ElevatorCall");
		Do("tap ElevatorCall");
		Do("tap エレベータ内");
		Until("ClearButton");
		Do("tap ClearButton");
	}

	/// <summary>Stage 2 (from the stage select) to the end of its opening: the tutorial's first page.</summary>
	public void OpenStage2()
	{
		Do("pref ステージ2_クリア 1");
		Do("tap Select");
		Do("tap Stage2");
		Talk("TutorialNext");
	}

	/// <summary>Stage 2 with its tutorial closed, ready to play.</summary>
	public void PlayStage2()
	{
		OpenStage2();
		Do("tap TutorialNext");
		Do("tap TutorialClose");
	}
}
