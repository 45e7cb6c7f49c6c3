// Stand-in for the Unity scene "Stage09": the shared stage parts (StageKit) plus stage 9's own: the 6F
// corridor with room 603 (the diary and a desk calendar, the shower room with its curtain), 7F with room
// 702 (the memo inside, the dress bag at the door where the doll resonates, the bath room with its
// curtain; a curtain's tap swaps it closed / open), the photo the opening shows, and the close-ups of
// the bag (the doll's parts), the diary, the memo, the calendar, the dress bag and its three-letter dial
// lock (Panel1-3, each showing its letter on a label; KeyOpen and DressBagOpen appear when it opens).
using UnityEngine;
using K = SceneKit;

static class Stage09Scene
{
	[Scene("Stage09")]
	static void Build()
	{
		StageKit.Build<GameManager09>(
			new[] {
				"6F | 6F 廊下 | Room3",
				"6F | 6F エレベーター前",
				"603 | 603号室 出入口 | Diary=OnDiary Calendar=UpCalendar",
				"603 | 603号室 シャワールーム | ShowerCurtainClose ShowerCurtainOpen",
				"7F | 7F エレベーター前",
				"7F | 7F 廊下 | Room2",
				"702 | 702号室 出入口 | DressBag=OnDressBag",
				"702 | 702号室 部屋 | Memo=OnMemo",
				"702 | 702号室 バスルーム | BathCurtainClose BathCurtainOpen",
			},
			new[] {
				"DollBag | 体 左腕 右足 左足 頭 左目 右目",
				"Diary", "Memo", "Calendar",
				"DressBag | Lock=OnDressBagLock DressBagOpen",
				"DressBagLock | Panel1=OnPanel1 Panel2=OnPanel2 Panel3=OnPanel3 KeyOpen",
			},
			k => {
				foreach (var hidden in new[] { "体", "左腕", "右足", "左足", "頭", "左目", "右目", "DressBagOpen", "KeyOpen" })
					K.Hide(K.Find(hidden));
				for (int i = 1; i <= 3; i++)
					K.Label("Panel" + i + "Letter", K.Find("Panel" + i).transform, string.Empty);
				var photo = K.Hide(K.Label("Photo", k.Manager.transform, "写真").gameObject);
				var obj = K.Get(k.Manager, "obj");
				K.Set(obj, "photo", photo);
				K.Set(obj, "diary", K.Find("Diary"));
				K.Set(obj, "memo", K.Find("Memo"));
				K.Set(k.Manager, "obj", obj);
				Curtain(k.Manager, "ShowerCurtain", "UpExitRoomCurtain");
				Curtain(k.Manager, "BathCurtain", "UpBathRoomCurtain");
			});
	}

	/// <summary>A curtain: closed and open (hidden) stage objects; a tap on either swaps them through the manager's handler.</summary>
	static void Curtain(BaseGameManager m, string name, string method)
	{
		var close = K.Find(name + "Close");
		var open = K.Hide(K.Find(name + "Open"));
		var swap = K.Call(m, method);
		swap.parameters = new[] { new EventDelegate.Parameter(close), new EventDelegate.Parameter(open) };
		close.GetComponent<StageObjEvent>().upevent.Add(swap);
		open.GetComponent<StageObjEvent>().upevent.Add(swap);
	}
}
