// Stand-in for the Unity scene "StageSelect": the StageSelect script with its stage list, one label
// per stage (Stage1 … Stage10: SceneLabel with a collider, a UI2DSprite and child UILabels, tapped
// through a button to OnScene) and the button back to the title. Art is blank.
using UnityEngine;
using K = SceneKit;

static class StageSelectScene
{
	[Scene("StageSelect")]
	static void Build()
	{
		Persistent.Ensure();
		Persistent.MainCamera();

		var root = K.Obj("StageSelect").transform;
		var select = root.gameObject.AddComponent<StageSelect.StageSelect>();
		var stages = K.Obj("Stages", root).transform;
		K.Set(select, "stage", stages);

		for (int n = 1; n <= 10; n++)
		{
			var pos = new Vector3(n % 2 == 1 ? -150f : 150f, 360f - ((n - 1) / 2) * 150f, 0f);
			var go = K.Obj("Stage" + n, stages, pos: pos);
			K.Collider(go, new Vector2(260f, 120f));
			go.AddComponent<UI2DSprite>();
			var label = go.AddComponent<StageSelect.SceneLabel>();
			go.AddComponent<UIButton>().onClick.Add(K.Call(label, "OnScene"));
			K.Label("Stage" + n + "Label", go.transform, "ステージ" + n);
		}

		K.Button("Back", root, select, "OnTitle", new Vector3(0f, -440f, 0f));
	}
}
