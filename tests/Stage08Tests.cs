// Stage 8, played through the player stand-in as a user types it: the door sign turned over,
// the can opener taken, up to 602 by the elevator, the fridge's word lock (a wrong word keeps it shut),
// the coffee can inside and its lid opened with the can opener, to the clear panel.
using Xunit;

public class Stage08Tests
{
	[Fact]
	public void LockWordOpensTheFridgeAndTheCanOpenerClears()
	{
		using (var play = new StagePlay())
		{
			play.Do("pref ステージ8_クリア 1");
			play.Do("tap Select");
			play.Do("tap Stage8");
			play.Talk("ドアサイン");
			play.Do("tap ドアサイン");
			Assert.Contains("label DoorSign02: ドアサイン（裏）", play.Do("tap DoorSign01"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			Assert.Contains("label UpCanOpener: UpCanOpener", play.Do("tap 缶切り"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			play.Do("tap ArrowRight");
			play.Ride("6F");
			play.Do("tap ArrowRight");
			Assert.Contains("label BackGround: 602号室 出入口", play.Do("tap Room2"));
			Assert.Contains("St8DoorLock", play.Do("tap 冷蔵庫"));
			play.Do("tap TextClose");
			Assert.Contains("label UpLockInput: UpLockInput", play.Do("tap St8DoorLock"));
			play.Do("tap TextClose");

			// 違う言葉では開かない
			play.Do("type LockInput ビール");
			Assert.Contains("label TextLabel: みそら: 鍵開かない", play.Do("tap LockInputOK"));
			play.Do("tap TextClose");
			Assert.DoesNotContain("KeyOpen", play.Taps);
			play.Do("type LockInput コーヒー");
			Assert.Contains("label TextLabel: みそら: 鍵開く", play.Do("tap LockInputOK"));
			Assert.Contains("St8CoffeeCan", play.Do("tap TextClose"));

			// 缶コーヒー: 上から見て蓋、缶切りを選んで開ける
			Assert.Contains("label UpCoffeeCan: UpCoffeeCan", play.Do("tap St8CoffeeCan"));
			play.Do("tap TextClose");
			play.Do("tap CanTop");
			play.Do("tap TextClose");
			Assert.Contains("CanLibOpen", play.Do("tap CanLibClose"));
			play.Do("tap TextClose");
			play.Do("tap Item2");
			play.Do("tap CanLibOpen");
			play.Talk("ClearButton");
			Assert.Contains("clearstage=8", play.Log);
			Assert.Contains("Next", play.Do("tap ClearButton"));
		}
	}
}
