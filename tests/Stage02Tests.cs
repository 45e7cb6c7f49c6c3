// Stage 2 from its opening through the tutorial pages and the doll dialog to the clear panel,
// played through the player stand-in as a user types it.
using System.Linq;
using Xunit;

public class Stage02Tests
{
	[Fact]
	public void TutorialAndDollLeadToTheClearPanel()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage2();
			Assert.Contains("label FloorLabel: 08", play.Log);
			Assert.Contains("label BackGround: 8F 扉前", play.Log);
			Assert.Contains("label TutorialPage2: チュートリアル 2/2", play.Do("tap TutorialNext"));
			Assert.Equal(new[] { "TutorialPrev", "TutorialClose" }, play.Taps.Where(t => t.StartsWith("Tutorial")));
			Assert.Contains("label TutorialPage1: チュートリアル 1/2", play.Do("tap TutorialPrev"));
			play.Do("tap TutorialNext");
			play.Do("tap TutorialClose");
			Assert.DoesNotContain("TutorialClose", play.Taps);

			// 袋: the first tap marks the slot, the second opens its close-up, the third closes it
			play.Do("tap Item1");
			Assert.Contains("label UpDollBag: UpDollBag", play.Do("tap Item1"));
			play.Do("tap TextClose");
			play.Do("tap Item1");
			Assert.DoesNotContain("UpScreenBg", play.Taps);

			play.Do("tap ArrowRight");
			play.Do("tap ElevatorCall");
			play.Do("tap エレベータ内");
			play.Talk("ElevatorPanel");
			Assert.Contains("label 2FLabel: 2F (grey)", play.Do("tap ElevatorPanel"));
			play.Do("tap 1F");
			play.Until("ElevatorExit");
			Assert.Contains("label FloorLabel: 01", play.Log);
			Assert.Contains("label BackGround: 1F エレベーター前", play.Do("tap ElevatorExit"));
			play.Do("tap ArrowRight");
			play.Talk("ArrowRight");
			Assert.Contains("label TextLabel: みそら: フロント (1/1)", play.Do("tap ArrowRight"));
			play.Talk("オブジェ(光)");
			Assert.Contains("label UpDollBody: UpDollBody", play.Do("tap オブジェ(光)"));
			play.Talk("TutorialClose");
			Assert.Contains("label DollTutorial: 人形の共鳴", play.Log);
			play.Do("tap TutorialClose");
			play.Talk("ClearButton");
			Assert.Contains("clearstage=2", play.Log);
			Assert.Contains("Next", play.Do("tap ClearButton"));
		}
	}
}
