// Stand-in for the Unity scene "Stage06": the shared stage parts (StageKit) plus stage 6's own: 401's
// unit bath and entrance (the opening), 4F, 2F's elevator hall with a painting and the 2F corridor with
// 204's door and plate, 204's entrance and unit bath (reached in time, the rescue), the timer label, the
// game-over panel with its retry, Chris's recollection (faces and memory panels) and the resonance light
// that clears the stage. Halls 1F and 3F are there because GameManager06 lights their elevator buttons.
using System.Collections.Generic;
using UnityEngine;
using K = SceneKit;

static class Stage06Scene
{
	[Scene("Stage06")]
	static void Build()
	{
		StageKit.Build<GameManager06>(
			new[] {
				"4F | 4F 廊下",
				"4F | 4F エレベーター前",
				"401 | 401号室 ユニットバス",
				"401 | 401号室 出入口",
				"1F | 1F エレベーター前",
				"2F | 2F エレベーター前 | 絵画=UpPainting",
				"2F | 2F 廊下 | Room4 Plate4",
				"3F | 3F エレベーター前",
				"204 | 204号室 出入口",
				"204 | 204号室 ユニットバス | 共振光=OnResonanceLight",
			},
			new[] { "DollHead" },
			k => {
				k.Doll("体 左腕 右腕 右足 左足");
				var light = K.Hide(k.Group("204号室 ユニットバス").Find("共振光").gameObject);

				// 制限時間とゲームオーバー (UI)
				var timer = K.Label("TimerLabel", k.UI.transform, "01:00", new Vector3(0f, 450f, 0f));
				K.Hide(timer.gameObject);
				var over = K.Hide(K.Obj("GameOver", k.UI.transform));
				K.Label("GameOverLabel", over.transform, "ゲームオーバー");
				var retry = K.Button("GameOverRetry", over.transform, k.Manager, "OnRetry", new Vector3(0f, -200f, 0f));
				retry.gameObject.AddComponent<UILabel>().text = "リトライ";
				retry.GetComponent<UILabel>().alpha = 0f;
				var fade = StageKit.Tween<TweenAlpha>(retry.gameObject);
				fade.from = 0f;
				StageKit.Layer(over, over.transform, 5);

				// 回想: Chris's three faces and six memory panels (the fifth fades out through its child)
				var rec = K.Hide(K.Obj("Recollection", (Transform)null, pos: Vector3.back));
				var faces = new List<SpriteRenderer>();
				for (int i = 1; i <= 3; i++)
				{
					var face = K.Renderer(K.Obj("ChrisFace" + i, rec.transform), new Vector2(300f, 300f));
					face.enabled = false;
					faces.Add(face);
				}
				var memory = new List<GameObject>();
				for (int i = 1; i <= 6; i++)
					memory.Add(K.Hide(K.Label("Memory" + i, rec.transform, "クリスの記憶 " + i).gameObject));
				var fading = K.Label("Memory5Image", memory[4].transform, "記憶の中の少女");
				var out5 = StageKit.Tween<TweenAlpha>(fading.gameObject);
				out5.from = 0f;

				K.Set(k.Manager, "obj", new GameManager06.Obj { recollection = rec, chrisface = faces, memory = memory, resonance_light = light });
				K.Set(k.Manager, "timer_label", timer);
				K.Set(k.Manager, "game_over", over);
				K.Set(k.Manager, "gameover_button", fade);
			});
	}
}
