// The hotel's furniture every stage may use (BaseGameManager's handlers), played through the player
// stand-in as a user types it: stage 9's room 603 with the desk calendar and the shower room's curtain,
// and stage 7's bed once the magnifier is taken, where a ghost pops up on some openings of its close-up.
using Xunit;

public class FurnitureTests
{
	[Fact]
	public void CalendarOpensItsCloseUpWithItsText()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(9);
			play.Do("tap Room3");
			var shown = play.Do("tap Calendar");
			Assert.Contains("label UpCalendar: UpCalendar", shown);
			Assert.Contains("label TextLabel: みそら: 卓上カレンダー (1/1)", shown);
		}
	}

	[Fact]
	public void CurtainTapSwapsClosedAndOpen()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(9);
			play.Do("tap Room3");
			play.Do("tap ArrowRight");
			Assert.Contains("sound: カーテン開ける音", play.Do("tap ShowerCurtainClose"));
			Assert.Contains("ShowerCurtainOpen", play.Taps);
			Assert.DoesNotContain("ShowerCurtainClose", play.Taps);
			play.Do("tap ShowerCurtainOpen");
			Assert.Contains("ShowerCurtainClose", play.Taps);
			Assert.DoesNotContain("ShowerCurtainOpen", play.Taps);
		}
	}

	[Fact]
	public void GhostUnderTheBedShowsOnSomeOpenings()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(7);
			play.Do("tap ArrowRight");
			play.Ride("5F");
			play.Do("tap ArrowRight");
			play.Do("tap Room4");
			play.Do("tap ArrowRight");
			play.Do("tap 御札");
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			play.Do("tap ベッド下");
			play.Do("tap TextClose");
			play.Do("tap Item2");   // 御札 chosen, used on the ghost hands
			play.Do("tap GhostHands");
			play.Until("TextClose");
			play.Do("tap TextClose");
			play.Do("tap Glass");

			// 虫眼鏡の後はベッド下の共通アップ: 開くたびに三割で幽霊
			for (int i = 0; i < 40 && !play.Log.Contains("label GhostImage: 幽霊"); i++)
			{
				play.Do("tap TextClose");
				play.Do("tap UpScreenBg");
				Assert.Contains("label UpUnderBed: UpUnderBed", play.Do("tap ベッド下"));
				play.Do("wait 1");
			}
			Assert.Contains("label TextLabel: みそら: ベッド下お化け出現 (1/1)", play.Log);
		}
	}
}
