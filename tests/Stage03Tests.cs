// Stage 3 from its opening to the clear panel, played through the player stand-in as a user
// types it; StageSteps holds the steps stages 3-5 share (opening from the stage select, an elevator ride).
using Xunit;

public class Stage03Tests
{
	[Fact]
	public void SoapCaseAndLetterLockGiveTheCutterForThePillow()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(3);
			Assert.Contains("label BackGround: 1F レストラン", play.Log);
			Assert.Contains("label UpSoap: UpSoap", play.Do("tap Soap"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			play.Do("tap ArrowRight");
			play.Ride("2F");
			play.Do("tap ArrowRight");
			play.Do("tap Room1");
			Assert.Contains("label UpDustBoxSt3: UpDustBoxSt3", play.Do("tap DustBox"));
			play.Do("tap TextClose");
			play.Do("tap ObjClearCase");
			play.Do("tap TextClose");
			play.Do("tap Item2");   // 石鹸 chosen, put into the case
			Assert.Contains("label UpSoapCase: UpSoapCase", play.Do("tap CaseInside"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			play.Do("tap PencilCase");
			play.Do("tap TextClose");
			play.Do("tap PencilCaseClose");
			play.Do("tap TextClose");

			// R O A P stays locked; S O A P opens
			foreach (var panel in new[] { 4, 4, 4, 2, 2, 1, 1, 1, 1 })
				play.Do("tap Panel" + panel);
			Assert.Contains("label Panel1Letter: R", play.Log);
			Assert.DoesNotContain("鍵開く", play.Log);
			Assert.Contains("label TextLabel: みそら: 鍵開く (1/1)", play.Do("tap Panel1"));
			play.Do("tap TextClose");
			play.Do("tap TextClose");
			Assert.Contains("label UpCutter: UpCutter", play.Do("tap CutterInCase"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");

			play.Do("tap RoomOut");
			play.Do("tap Room2");
			play.Do("tap Item3");   // カッター chosen, used on the pillow
			Assert.Contains("label UpDollLefttArm: UpDollLefttArm", play.Do("tap Pillow"));
			play.Talk("ClearButton");
			Assert.Contains("clearstage=3", play.Log);
			Assert.Contains("Next", play.Do("tap ClearButton"));
		}
	}
}

static class StageSteps
{
	/// <summary>Stage N from the stage select, its opening read to the end.</summary>
	public static void OpenStage(this StagePlay play, int n)
	{
		play.Do("pref ステージ" + n + "_クリア 1");
		play.Do("tap Select");
		play.Do("tap Stage" + n);
		play.Talk("ArrowRight");
	}

	/// <summary>From an elevator hall to the floor's hall: call, walk in, the floor's button, walk out.</summary>
	public static void Ride(this StagePlay play, string floor)
	{
		play.Do("tap ElevatorCall");
		play.Do("tap エレベータ内");
		play.Do("tap ElevatorPanel");
		play.Do("tap " + floor);
		play.Until("ElevatorExit");
		Assert.Contains("label BackGround: " + floor + " エレベーター前", play.Do("tap ElevatorExit"));
	}
}
