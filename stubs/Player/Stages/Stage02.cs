// Stand-in for the Unity scene "Stage02": the shared stage parts (StageKit) plus stage 2's own: the
// event ride (its own in-elevator door), 8F in front of the rooftop door, 1F with the restaurant and
// the front desk where the doll's body glows ("オブジェ(光)"), and the bag and body close-ups.
static class Stage02Scene
{
	[Scene("Stage02")]
	static void Build()
	{
		StageKit.Build<GameManager02>(
			new[] {
				"ホテル | エレベーター内 イベント用",
				"8F | 8F 扉前",
				"8F | 8F エレベーター前",
				"1F | 1F エレベーター前",
				"1F | 1F レストラン",
				"1F | 1F フロント | オブジェ(光)=OnDollBodyGet",
			},
			new[] { "DollBag", "DollBody" });
	}
}
