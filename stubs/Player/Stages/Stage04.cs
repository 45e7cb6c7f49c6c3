// Stand-in for the Unity scene "Stage04": the shared stage parts (StageKit) plus stage 4's own: the 304
// unit bath with the shampoo and the tissue box, the bag in front of the 3F elevator, and the close-ups:
// the tissues (swiped one after another: a drag on Tissue01..03), the bag with its lock and the
// left/right keys, and the doll's bag with the parts found so far.
using UnityEngine;
using K = SceneKit;

static class Stage04Scene
{
	[Scene("Stage04")]
	static void Build()
	{
		StageKit.Build<GameManager04>(
			new[] {
				"2F | 2F 廊下",
				"2F | 2F エレベーター前",
				"3F | 3F エレベーター前 | Bag=OnBag",
				"3F | 3F 廊下 | Room4 Plate4",
				"304 | 304号室 出入口 | Shampoo=UpShampoo Tissue=OnTissue",
			},
			new[] { "KeyBagInDoll", "Shampoo304", "KeyBag | BagKeyClose=OnBagKey BagKeyOpen",
				"KeySt4 | LeftKey=OnLeftKey RightKey=OnRightKey", "Tissue | Tissue01 Tissue02 Tissue03" },
			k => {
				k.Doll("体 左腕 右腕");
				foreach (var part in new[] { "BagKeyOpen", "Tissue02", "Tissue03" })
					K.Hide(K.Find(part));
				// a swipe over the top tissue: dragging starts it, the drag's end pulls the tissue
				for (int i = 1; i <= 3; i++)
				{
					var tissue = K.Find("Tissue0" + i).GetComponent<UIEventTrigger>();
					tissue.onDrag.Add(K.Call(k.Manager, "OnTissueDragStart"));
					tissue.onDragEnd.Add(K.Call(k.Manager, "OnTissueDragEnd"));
				}
			});
	}
}
