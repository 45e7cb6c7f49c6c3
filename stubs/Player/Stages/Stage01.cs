// Stand-in for the Unity scene "Stage01": the shared stage parts (StageKit) plus stage 1's own: the
// dream room, the 5F corridor and elevator hall, the doll-arm close-up and the ghost effects that
// GameManager01's opening plays (its `ghost` fields). The opening runs by itself; the player ends it at
// the elevator (ElevatorCall, then エレベータ内).
using System.Collections.Generic;
using UnityEngine;
using K = SceneKit;

static class Stage01Scene
{
	[Scene("Stage01")]
	static void Build()
	{
		StageKit.Build<GameManager01>(
			new[] {
				"502 イベント用 | 502号室 部屋 イベント用",
				"502 | 502号室 部屋",
				"5F | 5F 廊下",
				"5F | 5F エレベーター前",
			},
			new[] { "UnderBedRightArm" },
			k => {
				// 幽霊の演出: text and hands in the dream room, the small and big ghost and Chris in the corridor
				var room = k.Group("502号室 部屋");
				var hall = k.Group("5F 廊下");
				var ghost = K.Get(k.Manager, "ghost");
				var text = StageKit.Tween<TweenAlpha>("GhostText", room);
				text.from = 0f;
				K.Set(ghost, "text", text);
				K.Set(ghost, "hand", new List<TweenScale> {
					StageKit.Tween<TweenScale>("GhostHand1", room), StageKit.Tween<TweenScale>("GhostHand2", room) });
				K.Set(ghost, "small", StageKit.Tween<TweenAlpha>("GhostSmall", hall));
				var big = StageKit.Tween<TweenPosition>("GhostBig", hall);
				StageKit.Tween<TweenAlpha>(big.gameObject).from = 0f;
				K.Set(ghost, "big", big);
				var chris = K.Obj("ChrisBack", hall);
				K.Renderer(chris, new Vector2(300f, 600f)).enabled = false;
				K.Set(ghost, "back", chris.AddComponent<Animation>());
				K.Set(k.Manager, "ghost", ghost);
			});
	}
}
