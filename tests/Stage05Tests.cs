// Stage 5 from its opening to the clear panel, played through the player stand-in as a user
// types it.
using Xunit;

public class Stage05Tests
{
	[Fact]
	public void ClearSheetFromTheFridgeLetsTheEyesOpenTheBox()
	{
		using (var play = new StagePlay())
		{
			play.SolveStage5Box();
			play.Talk("ClearButton");
			Assert.Contains("clearstage=5", play.Log);
			Assert.Contains("Next", play.Do("tap ClearButton"));
		}
	}
}

static class Stage05Steps
{
	/// <summary>Stage 5 to its solved box: the clear sheet from the fridge, a wrong turn of the eyes, then the right one.</summary>
	public static void SolveStage5Box(this StagePlay play)
	{
		play.OpenStage(5);
		play.Do("tap ArrowRight");
		play.Ride("4F");
		play.Do("tap ArrowRight");
		play.Do("tap Room1");
		play.Do("tap Refrigerator");
		play.Do("tap TextClose");
		Assert.Contains("冷蔵庫開ける", play.Do("tap RefrigeratorClose"));
		play.Do("tap TextClose");
		Assert.Contains("label UpClearSheet: UpClearSheet", play.Do("tap ClearSheet"));
		play.Do("tap TextClose");
		play.Do("tap UpScreenBg");
		play.Do("tap Item2");
		Assert.Contains("透明シートアップ", play.Do("tap Item2"));
		play.Do("tap TextClose");
		play.Do("tap Item2");
		play.Do("tap RoomOut");
		play.Do("tap Room4");
		play.Do("tap DollBox");
		play.Do("tap TextClose");

		// eyes at 1,1,0,3 quarter turns stay shut; 2,1,0,3 opens
		foreach (var eye in new[] { 4, 4, 4, 2, 1 })
			play.Do("tap Eye0" + eye);
		Assert.DoesNotContain("鍵開く", play.Log);
		Assert.Contains("label TextLabel: みそら: 鍵開く (1/1)", play.Do("tap Eye01"));
	}
}
