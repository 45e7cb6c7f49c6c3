// Rules the stage jobs rest on, in the game's own classes (BaseGameManager's moves, elevator and pause,
// ToolBar with StageGroup's locations, ElevatorDoor, ItemManager / ItemBox, TextWindow), each on a way
// no job takes, played through the player stand-in as a user types it (mostly stage 3: the 1F
// restaurant and elevator hall, the 2F corridor with rooms 201 and 202).
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void ArrowsStopAtTheEndsOfTheLocationsGroups()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(3);
			Assert.DoesNotContain("ArrowLeft", play.Taps);    // 1F レストラン, 1F's first group
			play.Do("tap ArrowRight");
			Assert.Contains("ArrowLeft", play.Taps);
			Assert.DoesNotContain("ArrowRight", play.Taps);   // 1F エレベーター前, 1F's last, though 2F's groups follow
			Assert.Contains("label BackGround: 1F レストラン", play.Do("tap ArrowLeft"));
			Assert.DoesNotContain("ArrowLeft", play.Taps);
		}
	}

	[Fact]
	public void CorridorPlateNamesItsRoomAndRoomOutShowsOnlyAtTheEntrance()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(3);
			play.Do("tap ArrowRight");
			play.Ride("2F");
			play.Do("tap ArrowRight");
			Assert.Contains("label TextLabel: みそら: プレート202号室 (1/1)", play.Do("tap Plate2"));
			play.Do("tap TextClose");
			play.Do("tap Room2");
			Assert.Contains("RoomOut", play.Taps);
			Assert.Contains("label BackGround: 202号室 部屋", play.Do("tap ArrowRight"));
			Assert.DoesNotContain("RoomOut", play.Taps);
			play.Do("tap ArrowLeft");
			Assert.Contains("label BackGround: 2F 廊下", play.Do("tap RoomOut"));
			Assert.DoesNotContain("RoomOut", play.Taps);
		}
	}

	[Fact]
	public void ElevatorOpensOnlyWhenCalledAndRidesOnlyToAnotherLitFloor()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(3);
			play.Do("tap ArrowRight");
			Assert.DoesNotContain("エレベータ内", play.Taps);
			Assert.Contains("sound: エレベーター音", play.Do("tap ElevatorCall"));
			Assert.DoesNotContain("sound: エレベーター音", play.Do("tap ElevatorCall"));   // one call at a time
			play.Do("tap エレベータ内");
			play.Do("tap ElevatorPanel");

			// stage 3 lights 1F and 2F: grey 3F and 1F (where it is) only click, the panel stays
			foreach (var floor in new[] { "3F", "1F" })
			{
				Assert.Contains("sound: テンキー音", play.Do("tap " + floor));
				Assert.Contains("UpScreenBg", play.Taps);
			}
			play.Do("tap 2F");
			Assert.DoesNotContain("UpScreenBg", play.Taps);
		}
	}

	[Fact]
	public void ChoosingAnotherItemDropsTheFirstChoice()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(3);
			play.Do("tap Soap");
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			var soap = GameObject.Find("Item2").GetComponent<ItemBox>();
			play.Do("tap Item2");
			Assert.True(Session.GetBoolean("アイテム(石鹸)"));

			play.Do("tap Item1");
			Assert.False(soap.IsActiveFrame);
			Assert.False(Session.GetBoolean("アイテム(石鹸)"));
			Assert.True(Session.GetBoolean("アイテム(袋)"));

			// the soap starts over: its next tap chooses it again, not its close-up
			Assert.DoesNotContain("UpSoap", play.Do("tap Item2"));
			Assert.True(soap.IsActiveFrame);
			Assert.False(Session.GetBoolean("アイテム(袋)"));
		}
	}

	[Fact]
	public void TapWhileALineTypesCompletesItAndTheNextTapGoesOn()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(3);
			// the data's lines are typed out within the two seconds every command lasts: two long lines,
			// sent as the stage's handlers send theirs
			string first = new string('あ', 100), second = new string('い', 100);
			var window = TextWindow.Instance;
			window.StartCoroutine(window.TextSend(new List<TextData.Data.Content.Line> {
				new TextData.Data.Content.Line("みそら", "通常", "有", "右", first),
				new TextData.Data.Content.Line("みそら", "通常", "有", "右", second) }, 0.035f));

			Assert.Contains("label TextLabel: " + first, play.Do("tap TextFrame"));
			Assert.Contains("TextNext", play.Taps);
			var typing = play.Do("tap TextNext");
			Assert.Contains("label TextLabel: いい", typing);
			Assert.DoesNotContain("label TextLabel: " + second, typing);
			Assert.Contains("label TextLabel: " + second, play.Do("tap TextFrame"));
			Assert.Contains("TextClose", play.Taps);
		}
	}

	[Fact]
	public void CoveredUIIsRefusedSoTheClearIsPostedOnce()
	{
		using (var play = new StagePlay())
		{
			play.SolveStage5Box();
			play.Talk("ClearButton");
			for (int i = 0; i < 4; i++)
				Assert.Contains("note: 'Eye03' is covered by 'ClearBgColl'", play.Do("tap Eye03"));
			Assert.Single(Regex.Matches(play.Log, "clearstage=5"));
			Assert.DoesNotContain("Eye03", play.Taps);
		}
	}

	[Fact]
	public void ResumeShowsOneAdPerPause()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage2();
			Assert.DoesNotContain("ad: good ad", play.Do("resume"));
			play.Do("pause");
			play.Do("pause");
			Assert.Contains("ad: good ad", play.Do("resume"));
			Assert.DoesNotContain("ad: good ad", play.Do("resume"));
		}
	}
}
