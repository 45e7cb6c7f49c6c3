// Stand-in for the Unity scene "Stage10": the shared stage parts (StageKit) plus stage 10's own: 7F (room
// 704 with a pendant shard), 8F in front of the rooftop door with the doll's red stand, the rooftop where
// both endings play (the bad ending's photo, figures, Yume's hand and the ground; the true ending's
// Misora, the light ball and the figures that clear), 1F's restaurant doll wearing the pendant, 3F (room
// 301 with a shard), 5F (room 502's fridge hiding a shard), the room 502 the true ending wakes up in, the
// filter over the stage, the ghost's and the centre's lines, and each ending's result with its buttons
// (StageClear's title and stage select). The floors other than 7F/8F open once the bad ending was seen.
using System.Collections.Generic;
using UnityEngine;
using K = SceneKit;

static class Stage10Scene
{
	[Scene("Stage10")]
	static void Build()
	{
		StageKit.Build<GameManager10>(
			new[] {
				"7F | 7F 廊下 | Room4",
				"7F | 7F エレベーター前",
				"704 | 704号室 出入口 | Shard704",
				"8F | 8F エレベーター前",
				"8F | 8F 扉前 | RooftopDoor=UpRooftopDoor DollStand=UpRooftopDollStand",
				"屋上 | 屋上 外 | YumeHand=YumeOsareta Ground=GroundFinish",
				"1F | 1F エレベーター前",
				"1F | 1F レストラン | RestaurantDoll=UpRestaurantDoll",
				"3F | 3F エレベーター前",
				"3F | 3F 廊下 | Room1",
				"301 | 301号室 出入口 | Shard301",
				"5F | 5F エレベーター前",
				"5F | 5F 廊下 | Room2",
				"502 | 502号室 出入口 | Refrigerator=UpRefrigerator",
				"502 イベント用 | 502号室 部屋 イベント用",
			},
			new[] {
				"DollBag", "ItemDoll | 右腕", "RooftopDollStand | DollPlace=OnDollStand ObjDoll",
				"Pendant | Pendant1 Pendant2", "PendantShard", "Refrigerator | ResonanceLightSt10",
			},
			k => {
				var m = k.Manager;
				foreach (var hidden in new[] { "ObjDoll", "Pendant2", "ResonanceLightSt10", "YumeHand", "Ground" })
					K.Hide(K.Find(hidden));
				var fridge = K.Find("UpRefrigerator");
				k.Fridge(fridge);
				k.Wire(fridge, "ResonanceLightSt10", Shard(m, null));   // the fridge's shard: no glow of its own
				foreach (var shard in new[] { "Shard301", "Shard704" })   // a room's shard hands over its glow
					K.Find(shard).GetComponent<StageObjEvent>().upevent.Add(Shard(m, K.Find(shard)));

				var door = k.Group("8F 扉前");
				K.Set(m, "doors", new List<GameObject> { K.Find("RooftopDoor"), Fading("RooftopDoorOpen", door), Fading("RooftopDoorDoll", door) });
				K.Set(m, "pendants", new List<GameObject> { Plain("RestaurantPendant", k.Group("1F レストラン")) });
				K.Set(m, "filter", K.Renderer(K.Obj("Filter", m.transform, pos: Vector3.back * 4f), new Vector2(640f, 1136f)));
				var ghost = K.Hide(K.Label("GhostLabel", k.UI.transform, string.Empty).gameObject);
				StageKit.Tween<TweenAlpha>(ghost);
				K.Set(m, "ghostlabel", ghost.GetComponent<UILabel>());
				K.Set(m, "centerlabel", K.Hide(K.Label("CenterLabel", k.UI.transform, string.Empty).gameObject).GetComponent<UILabel>());
				K.Set(m, "itembox", K.Find("Item5"));

				var roof = k.Group("屋上 外");
				var bad = K.Get(m, "badobj");
				K.Set(bad, "doll", Plain("PlacedDoll", door, false));
				K.Set(bad, "akiphoto", Plain("AkiPhoto", roof));
				K.Find("AkiPhoto").GetComponent<SpriteRenderer>().enabled = false;
				K.Set(bad, "chris_aki", new List<GameObject> { Plain("ChrisAki", roof, false), Plain("ChrisAkiLast", roof, false) });
				var yume = Plain("MisoraYume", roof, false);
				K.Set(bad, "misora_yume", yume);
				K.Set(bad, "misora_face", new List<GameObject> { Plain("MisoraFear", yume.transform), Plain("MisoraDespair", yume.transform, false) });
				K.Set(bad, "charas", new List<TweenPosition>());
				K.Set(bad, "yumehand", K.Find("YumeHand"));
				K.Set(bad, "ground", K.Find("Ground"));
				K.Set(bad, "result", Result(k, "BadEndResult", "BAD END", bad));
				K.Set(m, "badobj", bad);

				var happy = K.Get(m, "trueobj");
				K.Set(happy, "shades", new List<GameObject> { K.Find("Shard301"), K.Find("Shard704") });
				var misora = Plain("Misora", roof, false);
				K.Set(happy, "misora", misora);
				K.Set(happy, "misora_faces", new List<GameObject> { Plain("MisoraTears", misora.transform), Plain("MisoraSmile", misora.transform, false) });
				K.Set(happy, "ghostsoul", Plain("GhostSoul", roof, false));
				K.Set(happy, "chara_clears", new List<GameObject> { Plain("ChrisClear", roof, false), Plain("YumeClear", roof, false) });
				K.Set(happy, "result", Result(k, "TrueEndResult", "TRUE END", happy));
				K.Set(m, "trueobj", happy);
			});
	}

	/// <summary>A picture on the stage (blank sprite, nothing to tap); shown or switched off as saved.</summary>
	static GameObject Plain(string name, Transform parent, bool shown = true)
	{
		var go = K.Obj(name, parent);
		K.Renderer(go, new Vector2(200f, 200f));
		return shown ? go : K.Hide(go);
	}

	/// <summary>A hidden picture that fades in when the script plays it.</summary>
	static GameObject Fading(string name, Transform parent)
	{
		var go = Plain(name, parent, false);
		StageKit.Tween<TweenAlpha>(go).from = 0f;
		return go;
	}

	static EventDelegate Shard(BaseGameManager m, GameObject glow)
	{
		var d = K.Call(m, "OnPendantShard");
		d.parameters = new[] { glow != null ? new EventDelegate.Parameter(glow) : new EventDelegate.Parameter() };
		return d;
	}

	/// <summary>An ending's result screen (hidden) naming the ending, its buttons fading in: StageClear's title and stage select.</summary>
	static GameObject Result(StageKit k, string name, string title, object ending)
	{
		var clear = K.Find("StageClear").GetComponent<StageClear>();
		var panel = K.Hide(K.Label(name, k.UI.transform, title).gameObject);
		var buttons = K.Obj("ResultButtons", panel.transform);
		K.Button("ResultTitle", buttons.transform, clear, "OnHome", new Vector3(-150f, -300f, 0f));
		K.Button("ResultStageSelect", buttons.transform, clear, "OnStageSelect", new Vector3(150f, -300f, 0f));
		var fade = StageKit.Tween<TweenAlpha>(buttons);
		fade.from = 0f;
		K.Set(ending, "buttons", fade);
		return panel;
	}
}
