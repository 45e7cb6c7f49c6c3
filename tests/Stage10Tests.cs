// Stage 10's two endings, played through the player stand-in as a user types it: the doll
// placed on the rooftop stand turns the 8F door into the bad ending, which is saved; after it, the
// pendant from the restaurant doll and its three shards (rooms 301, 502's fridge, 704) lead the 8F door
// to the true ending. Both endings log to the server and end on a result with StageClear's buttons.
using UnityEngine;
using Xunit;

public class Stage10Tests
{
	[Fact]
	public void DollOnTheStandLeadsToTheSavedBadEnding()
	{
		using (var play = new StagePlay())
		{
			FirstRide(play, false, "8F");
			play.Do("tap ArrowRight");
			play.Do("tap Item2");   // 人形 chosen, placed on the stand
			play.Do("tap DollStand");
			play.Do("tap TextClose");
			Assert.Contains("label TextLabel: みそら: 人形置く (1/1)", play.Do("tap DollPlace"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			play.Do("tap ArrowLeft");
			Assert.Contains("clearstage=10", play.Do("tap ArrowRight"));
			play.Talk("YumeHand");
			Assert.Contains("label BackGround: 屋上 外", play.Log);
			Assert.Contains("label CenterLabel: えっ…", play.Do("tap YumeHand"));
			play.Until("Ground");
			play.Do("tap Ground");
			play.Talk("ResultTitle");
			Assert.Contains("label GhostLabel: ホラ… / コレデ寂シクナイ…", play.Log);
			Assert.Contains("ending=1", play.Log);
			Assert.Contains("label BadEndResult: BAD END", play.Log);
			Assert.Equal(1, PlayerPrefs.GetInt("バッドエンド", 0));
			Assert.Contains("scene: Title", play.Do("tap ResultTitle"));
		}
	}

	[Fact]
	public void PendantAndShardsLeadToTheTrueEnding()
	{
		using (var play = new StagePlay())
		{
			FirstRide(play, true, "1F");
			play.Do("tap ArrowRight");
			play.Do("tap RestaurantDoll");
			play.Talk("ArrowLeft");
			Assert.Contains("label UpPendant: UpPendant", play.Log);
			Assert.Contains("item Item1: アイテム(ペンダント1)", play.Log);
			play.Do("tap ArrowLeft");
			play.Ride("3F");
			play.Do("tap ArrowRight");
			play.Do("tap Room1");
			play.Do("tap Shard301");
			play.Talk("RoomOut");
			play.Do("tap RoomOut");
			play.Do("tap ArrowLeft");
			play.Ride("5F");
			play.Do("tap ArrowRight");
			play.Do("tap Room2");
			play.Do("tap Refrigerator");
			Assert.Contains("何かある", play.Do("tap RefrigeratorClose"));
			play.Do("tap ResonanceLightSt10");
			play.Talk("RoomOut");
			play.Do("tap RoomOut");
			play.Do("tap ArrowLeft");
			play.Ride("7F");
			play.Do("tap ArrowLeft");
			play.Do("tap Room4");
			play.Do("tap Shard704");
			play.Talk("RoomOut");
			Assert.Contains("item Item1: アイテム(ペンダント2)", play.Log);
			play.Do("tap RoomOut");
			play.Do("tap ArrowRight");
			play.Ride("8F");
			Assert.Contains("clearstage=10", play.Do("tap ArrowRight"));
			play.Talk("ResultStageSelect");
			Assert.Contains("label BackGround: 502号室 部屋 イベント用", play.Log);
			Assert.Contains("ending=2", play.Log);
			Assert.Contains("label TrueEndResult: TRUE END", play.Log);
			Assert.Contains("scene: StageSelect", play.Do("tap ResultStageSelect"));
		}
	}

	/// <summary>Stage 10 from the stage select (after a saved bad ending or not), read to the 7F elevator
	/// hall and ridden to a floor; the first ride's talk comes before the panel.</summary>
	static void FirstRide(StagePlay play, bool badEndSeen, string floor)
	{
		if (badEndSeen)
			play.Do("pref バッドエンド 1");
		play.OpenStage(10);
		play.Do("tap ArrowRight");
		play.Talk("ElevatorCall");
		play.Do("tap ElevatorCall");
		play.Do("tap エレベータ内");
		play.Talk("ElevatorPanel");
		Assert.Contains("label 7FLabel: 7F" + (badEndSeen ? string.Empty : " (grey)"), play.Do("tap ElevatorPanel"));
		play.Do("tap " + floor);
		play.Until("ElevatorExit");
		play.Do("tap ElevatorExit");
	}
}
