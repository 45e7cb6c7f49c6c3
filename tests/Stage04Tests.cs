// Stage 4 from its opening to the clear panel, played through the player stand-in as a user
// types it.
using Xunit;

public class Stage04Tests
{
	[Fact]
	public void TissueAndShampooHintsOpenTheBagLock()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage(4);
			play.Do("tap Item1");
			play.Do("tap Item1");
			Assert.Contains("右腕", play.Taps);   // the doll's parts found so far, in the bag
			play.Do("tap TextClose");
			play.Do("tap Item1");
			play.Do("tap ArrowRight");
			play.Ride("3F");
			play.Do("tap ArrowRight");
			play.Do("tap Room4");
			play.Do("tap Tissue");
			play.Do("tap TextClose");
			play.Do("drag Tissue01");
			Assert.Contains("ティッシュスワイプ後アップ", play.Do("drag Tissue02"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			Assert.Contains("ティッシュ後シャンプーアップ", play.Do("tap Shampoo"));
			play.Do("tap TextClose");
			play.Do("tap UpScreenBg");
			play.Do("tap RoomOut");
			play.Do("tap ArrowLeft");
			play.Do("tap Bag");
			play.Do("tap TextClose");
			play.Do("tap BagKeyClose");
			play.Do("tap TextClose");

			// 左右左左左左 fails; 左右左左左右 opens
			foreach (var key in new[] { "Left", "Right", "Left", "Left", "Left", "Left" })
				play.Do("tap " + key + "Key");
			Assert.Contains("バッグ開かない", play.Log);
			play.Do("tap TextClose");
			foreach (var key in new[] { "Left", "Right", "Left", "Left", "Left", "Right" })
				play.Do("tap " + key + "Key");
			Assert.Contains("label TextLabel: みそら: 鍵開く (1/1)", play.Log);
			play.Do("tap TextClose");
			Assert.Contains("label UpKeyBagInDoll: UpKeyBagInDoll", play.Log);
			play.Talk("ClearButton");
			Assert.Contains("clearstage=4", play.Log);
			Assert.Contains("Next", play.Do("tap ClearButton"));
		}
	}
}
