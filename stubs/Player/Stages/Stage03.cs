// Stand-in for the Unity scene "Stage03": the shared stage parts (StageKit) plus stage 3's own: the soap
// and a vase in the 1F restaurant, the dust box (clear case) and the pencil case in 201, the pillow in
// 202 (the manager's `obj` stage objects), and the close-ups: the case the soap goes into, the pencil
// case with its four-letter dial lock (Panel1..4, each showing its letter on a child label) and the
// cutter inside.
using System.Collections.Generic;
using UnityEngine;
using K = SceneKit;

static class Stage03Scene
{
	[Scene("Stage03")]
	static void Build()
	{
		StageKit.Build<GameManager03>(
			new[] {
				"1F | 1F レストラン | Soap=OnSoap Vase=UpVase",
				"1F | 1F エレベーター前",
				"2F | 2F エレベーター前",
				"2F | 2F 廊下 | Room1 Room2 Plate1 Plate2",
				"201 | 201号室 出入口 | DustBox=UpDustBox PencilCase=OnPencilCase PencilCaseUnlocked=OnPencilCase PencilCaseEmpty=OnPencilCase",
				"202 | 202号室 出入口 | Pillow=OnPillow PillowCut",
				"202 | 202号室 部屋",
			},
			new[] { "DollLefttArm", "DustBox", "DustBoxSt3 | ObjClearCase=OnClearCase", "Soap",
				"ClearCase | CaseInside=OnSoapCase", "SoapCase", "Cutter",
				"PencilCase | PencilCaseClose=OnPencilCaseKey PencilCaseOpen",
				"PencilCaseKey | Panel1=OnKeyPanel1 Panel2=OnKeyPanel2 Panel3=OnKeyPanel3 Panel4=OnKeyPanel4 KeyClose KeyOpen" },
			k => {
				var obj = K.Get(k.Manager, "obj");
				K.Set(obj, "soap", K.Find("Soap"));
				K.Set(obj, "pancilcase", new List<GameObject> { K.Find("PencilCase"), K.Find("PencilCaseUnlocked"), K.Find("PencilCaseEmpty") });
				K.Set(obj, "pillow", new List<GameObject> { K.Find("Pillow"), K.Find("PillowCut") });
				K.Set(k.Manager, "obj", obj);
				k.Doll("体");
				K.Hide(K.Find("PencilCaseOpen"));
				K.Hide(K.Find("KeyOpen"));
				for (int i = 1; i <= 4; i++)
					K.Label("Panel" + i + "Letter", K.Find("Panel" + i).transform, "A");
				// the cutter lies in the open case; taking it empties the case (the inspector's ObjInActive)
				var cutter = K.Trigger("CutterInCase", K.Find("PencilCaseOpen").transform);
				cutter.onRelease.Add(K.Call(k.Manager, "OnCutter"));
				var hide = K.Call(k.Manager, "ObjInActive");
				hide.parameters = new[] { new EventDelegate.Parameter(cutter.gameObject) };
				cutter.onRelease.Add(hide);
			});
	}
}
