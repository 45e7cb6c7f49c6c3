// Stage 6, the timed rescue, played through the player stand-in as a user types it: the menu
// pauses the countdown, running out of time shows the game over whose retry starts the timer again;
// on the way the painting in 2F's elevator hall and 204's plate show Chris's line in place of their own,
// and reaching 204's unit bath in time leads through the recollection to the clear panel.
using Xunit;

public class Stage06Tests
{
	[Fact]
	public void MenuPausesTimeOutRetriesAndArrivingInTimeClears()
	{
		using (var play = new StagePlay())
		{
			play.Do("pref ステージ6_クリア 1");
			play.Do("tap Select");
			play.Do("tap Stage6");
			play.Talk("ArrowRight");
			Assert.Contains("label BackGround: 401号室 ユニットバス", play.Log);
			play.Do("tap ArrowRight");
			play.Talk("ElevatorCall");
			Assert.Contains("music: st6制限時間", play.Log);
			Assert.Contains("label TimerLabel: 00:58", play.Log);

			// メニューを開いている間は止まり、閉じると進む
			play.Do("tap MenuButton");
			Assert.DoesNotContain("label TimerLabel", play.Do("wait 5"));
			Assert.Contains("label TimerLabel", play.Do("tap MenuClose"));

			// 時間切れ: ゲームオーバー、リトライで制限時間が初めから
			play.Do("wait 60");
			play.Talk("GameOverRetry");
			Assert.Contains("label GameOverLabel: ゲームオーバー", play.Log);
			Assert.Contains("label GameOverRetry: リトライ", play.Log);
			play.Do("tap GameOverRetry");
			Assert.Matches("label TimerLabel: 00:5\\d", play.Do("tap TextClose"));

			// 間に合う: 2F へ降りて 204号室のユニットバスへ
			play.Ride("2F");
			Assert.Contains("label TextLabel: クリス: クリスステージ6用", play.Do("tap 絵画"));
			play.Do("tap TextClose");
			play.Do("tap ArrowRight");
			Assert.Contains("label TextLabel: クリス: クリスステージ6用", play.Do("tap Plate4"));
			play.Do("tap TextClose");
			play.Do("tap Room4");
			Assert.Contains("label TextLabel: クリス: 間に合った (1/2)", play.Do("tap ArrowRight"));
			play.Talk("共振光");
			Assert.Contains("label Memory6: クリスの記憶 6", play.Log);
			Assert.Contains("label UpDollHead: UpDollHead", play.Do("tap 共振光"));
			play.Talk("ClearButton");
			Assert.Contains("clearstage=6", play.Log);
			Assert.Contains("Next", play.Do("tap ClearButton"));
		}
	}
}
