// Stage 7, played through the player stand-in as a user types it: up to 501 by the elevator,
// the dish that hints at the clock, the clock's hands set wrong (no clear) and then right, to the clear
// panel.
using Xunit;

public class Stage07Tests
{
	[Fact]
	public void ClockHandsSetAsTheDishShowsClearTheStage()
	{
		using (var play = new StagePlay())
		{
			play.Do("pref ステージ7_クリア 1");
			play.Do("tap Select");
			play.Do("tap Stage7");
			play.Talk("ArrowRight");
			Assert.Contains("label BackGround: 2F 廊下", play.Log);
			play.Do("tap ArrowRight");
			play.Ride("5F");
			play.Do("tap ArrowRight");
			play.Do("tap Room1");
			Assert.Contains("label BackGround: 501号室 部屋", play.Do("tap ArrowRight"));
			Assert.Contains("label UpDish: UpDish", play.Do("tap 料理"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			Assert.Contains("label UpClock: UpClock", play.Do("tap 時計"));
			play.Do("tap TextClose");

			// 赤1 緑4 黄6 は違う、黄をもう一つ進めて 1・4・7
			foreach (var hand in new[] { "ClockRed", "ClockGreen", "ClockGreen", "ClockGreen", "ClockGreen" })
				play.Do("tap " + hand);
			for (int i = 0; i < 6; i++)
				play.Do("tap ClockYellow");
			Assert.DoesNotContain("鍵開く", play.Log);
			Assert.Contains("label TextLabel: みそら: 鍵開く", play.Do("tap ClockYellow"));
			Assert.Contains("label ClockOpen: 時計が開いた", play.Do("tap TextClose"));
			play.Talk("ClearButton");
			Assert.Contains("clearstage=7", play.Log);
			Assert.Contains("Next", play.Do("tap ClearButton"));
		}
	}
}
