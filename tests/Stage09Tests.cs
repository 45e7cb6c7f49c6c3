// Stage 9 from its opening to the clear panel, and on to stage 10, played through the player
// stand-in as a user types it: the memo picked up in room 702 lets the dress bag's dial lock check its
// word; カ メ メ stays locked, カ メ ラ opens it.
using Xunit;

public class Stage09Tests
{
	[Fact]
	public void MemoAndDialWordOpenTheDressBag()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(9);
			Assert.Contains("label Photo: 写真", play.Log);
			play.Do("tap ArrowRight");
			play.Ride("7F");
			play.Do("tap ArrowRight");
			play.Do("tap Room2");
			play.Do("tap ArrowRight");
			Assert.Contains("label UpMemo: UpMemo", play.Do("tap Memo"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			play.Do("tap Item2");
			Assert.Contains("メモアップ(日記未確認)", play.Do("tap Item2"));
			play.Do("tap TextClose");
			play.Do("tap Item2");

			play.Do("tap ArrowLeft");
			Assert.Contains("label UpDressBag: UpDressBag", play.Do("tap DressBag"));
			play.Do("tap TextClose");
			play.Do("tap Lock");
			play.Do("tap TextClose");
			foreach (var panel in new[] { 1, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3 })
				play.Do("tap Panel" + panel);
			Assert.Contains("label Panel3Letter: メ", play.Log);
			Assert.DoesNotContain("鍵開く", play.Log);
			Assert.Contains("label TextLabel: みそら: 鍵開く (1/1)", play.Do("tap Panel3"));
			play.Talk("ClearButton");
			Assert.Contains("clearstage=9", play.Log);
			play.Do("tap ClearButton");
			Assert.Contains("scene: Stage10", play.Do("tap Next"));
		}
	}
}
