// Stand-in for the Unity scene "Stage08": the shared stage parts (StageKit) plus stage 8's own: the 5F
// corridor with the door sign (front and back) and the can opener, 602's entrance with the fridge
// behind a word lock (its input, OK button and open lock), the coffee can inside and its top with the
// lid the can opener opens. Halls 1F-6F: the lit elevator buttons.
using UnityEngine;
using K = SceneKit;

static class Stage08Scene
{
	[Scene("Stage08")]
	static void Build()
	{
		StageKit.Build<GameManager08>(
			new[] {
				"5F | 5F 廊下 | ドアサイン=OnDoorSign 缶切り=OnCanOpener",
				"5F | 5F エレベーター前",
				"1F | 1F エレベーター前",
				"2F | 2F エレベーター前",
				"3F | 3F エレベーター前",
				"4F | 4F エレベーター前",
				"6F | 6F エレベーター前",
				"6F | 6F 廊下 | Room2 Plate4",
				"602 | 602号室 出入口 | 冷蔵庫=UpRefrigerator",
			},
			new[] { "CanOpener", "CoffeeCan | CanTop=OnCoffeeCanTop", "CoffeeCanTop | CanLibClose=OnCanLidClose CanLibOpen=OnCanLidOpen" },
			k => {
				k.Doll("体 左腕 右足 左足 頭 左目");

				// ドアサイン: a tap turns it over
				var sign = k.Up("DoorSign", "DoorSign01=UpDoorSign DoorSign02=UpDoorSign").transform;
				sign.Find("DoorSign01").gameObject.AddComponent<UILabel>().text = "ドアサイン（表）";
				sign.Find("DoorSign02").gameObject.AddComponent<UILabel>().text = "ドアサイン（裏）";
				K.Hide(sign.Find("DoorSign02").gameObject);

				// 冷蔵庫: the lock over the closed door, the can inside; the lock's word input with its OK
				var fridge = k.Up("Refrigerator", "St8DoorLock=OnLockInput St8CoffeeCan=OnCoffeeCan");
				k.Fridge(fridge);
				var input = k.Up("LockInput", "LockInput LockInputOK=OnLockInputOK KeyOpen").transform;
				input.Find("LockInput").gameObject.AddComponent<UIInput>();
				K.Hide(input.Find("KeyOpen").gameObject).AddComponent<UILabel>().text = "鍵が開いた";

				K.Set(k.Manager, "obj", new GameManager08.Obj { canopener = k.Group("5F 廊下").Find("缶切り").gameObject });
			});
	}
}
