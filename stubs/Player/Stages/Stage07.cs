// Stand-in for the Unity scene "Stage07": the shared stage parts (StageKit) plus stage 7's own: 501's
// room with the clock (its red, green and yellow hands and the open clock) and the dish that hints at
// their places, 504's room with the bed (ghost hands holding the magnifier; once it is taken, the common
// under-bed close-up where a ghost may pop up) and the amulet, and the front desk's stand with the O
// letters the magnifier shows. Halls 1F-5F: the lit elevator buttons.
using UnityEngine;
using K = SceneKit;

static class Stage07Scene
{
	[Scene("Stage07")]
	static void Build()
	{
		StageKit.Build<GameManager07>(
			new[] {
				"2F | 2F 廊下",
				"2F | 2F エレベーター前",
				"1F | 1F エレベーター前",
				"1F | 1F フロント | フロントスタンド=UpFrontStand",
				"3F | 3F エレベーター前",
				"4F | 4F エレベーター前",
				"5F | 5F エレベーター前",
				"5F | 5F 廊下 | Room1 Room4 Plate4",
				"501 | 501号室 出入口",
				"501 | 501号室 部屋 | 時計=OnClock 料理=OnDish",
				"504 | 504号室 出入口",
				"504 | 504号室 部屋 | ベッド下=UpUnderBed 御札=OnAmulets",
			},
			new[] {
				"FrontStand | O文字=OnFrontStand", "FrontStandZoom", "Dish", "Amulets", "Glass",
			},
			k => {
				k.Doll("体 左腕 右腕 右足 左足 頭");

				// 時計: the hands turn (UI2DSprite), the open clock shows once solved
				var clock = k.Up("Clock", "ClockRed=OnClockRed ClockGreen=OnClockGreen ClockYellow=OnClockYellow ClockOpen").transform;
				foreach (var hand in new[] { "ClockRed", "ClockGreen", "ClockYellow" })
					clock.Find(hand).gameObject.AddComponent<UI2DSprite>();
				var open = K.Hide(clock.Find("ClockOpen").gameObject);
				open.AddComponent<UILabel>().text = "時計が開いた";

				// 幽霊の手 (five hands on the ghost): it fades out when the amulet is used
				var bed = k.Up("UnderBedSt7", "Glass=OnGlass GhostHands=OnGhostHands Hand01 Hand02 Hand03 Hand04 Hand05").transform;
				var ghost = bed.Find("GhostHands");
				StageKit.Tween<TweenAlpha>(ghost.gameObject).to = 0f;
				for (int i = 1; i <= 5; i++)
				{
					var hand = bed.Find("Hand0" + i);
					hand.parent = ghost;
					StageKit.Tween<TweenAlpha>(hand.gameObject).to = 0f;
				}

				// ベッド下 once the magnifier is taken (the base UpUnderBed): a ghost may pop up as it opens
				k.Ghost(k.Up("UnderBed", string.Empty));

				K.Set(k.Manager, "obj", new GameManager07.Obj { amulets = k.Group("504号室 部屋").Find("御札").gameObject });
			});
	}
}
