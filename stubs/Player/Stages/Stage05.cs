// Stand-in for the Unity scene "Stage05": the shared stage parts (StageKit) plus stage 5's own: the
// fridge in 401 with the clear sheet inside (shown by the manager only there, before it is taken), the
// doll's box in 404, the curtain at the back of 404's room, and the close-ups: the box with its four
// eyes (each tap turns one a quarter) and the doll's bag with the parts found so far.
using UnityEngine;
using K = SceneKit;

static class Stage05Scene
{
	[Scene("Stage05")]
	static void Build()
	{
		StageKit.Build<GameManager05>(
			new[] {
				"3F | 3F 廊下",
				"3F | 3F エレベーター前",
				"4F | 4F エレベーター前",
				"4F | 4F 廊下 | Room1 Room4 Plate1 Plate4 Plate5",
				"401 | 401号室 出入口 | Refrigerator=UpRefrigerator",
				"404 | 404号室 出入口 | DollBox=OnDollBox",
				"404 | 404号室 部屋 | BehindCurtain=UpBehindCurtain",
			},
			new[] { "ClearSheet",
				"DollBox | DollBoxClose DollBoxOpen Eye01=OnEye1 Eye02=OnEye2 Eye03=OnEye3 Eye04=OnEye4" },
			k => {
				k.Doll("体 左腕 右腕 右足");
				K.Hide(K.Find("DollBoxOpen"));
				var fridge = k.Up("Refrigerator", string.Empty);
				k.Fridge(fridge);
				var sheet = K.Trigger("ClearSheet", fridge.transform.Find("RefrigeratorOpen"));
				sheet.onRelease.Add(K.Call(k.Manager, "OnClearSheet"));
			});
	}
}
