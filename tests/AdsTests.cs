// Ads: AdManager's views, the interstitial on menu close, the ad after a resume and its skip
// after an app switch the game started, the store-link confirmation, the act views and BannerAnchor,
// played through the player stand-in (stage 2). The device is the stand-in's default: 640x1136, 320 dpi.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AdsTests
{
	[Fact]
	public void AdViewsLoadWithDeviceMarginsAndTheMenuSwapsThem()
	{
		using (var play = new StagePlay())
		{
			// 320 dpi: banners 100 px tall (50 x WebDpiRatio 2), the item icon 40 px (80 x DpiRatio 0.5)
			Assert.Matches("webview: 下段バナー load http://127.0.0.1:\\d+/hotel/webview/banner/footer.php\\?os=android&aid=YOUR_AD_APP_ID&type=game", play.Log);
			Assert.Contains("webview: 下段バナー margins 0 1036 0 0", play.Log);
			Assert.Contains("webview: メニュー内レクタングル margins 20 468 20 168", play.Log);
			Assert.Contains("/hotel/webview/icon.php?os=android&aid=YOUR_AD_APP_ID&type=game&iconsize=40&bkcolor=FFFFFF", play.Log);
			play.PlayStage2();
			var open = play.Do("tap MenuButton");
			Assert.Contains("webview: 下段バナー hidden", open);
			Assert.Contains("webview: メニュー内レクタングル shown", open);
			var close = play.Do("tap MenuClose");
			Assert.Contains("webview: メニュー内レクタングル hidden", close);
			Assert.Contains("ad: interstitial", close);
			Assert.Contains("webview: 下段バナー shown", close);
			Assert.Contains("webview: アイテムアイコン shown", close);
			play.Do("tap MenuButton");
			Assert.Contains("webview: メニュー内レクタングル hidden", play.Do("tap MenuTitle"));
		}
	}

	[Fact]
	public void ResumeShowsAnAdExceptAfterTheReportMail()
	{
		using (var play = new StagePlay())
		{
			play.PlayStage2();
			play.Do("tap MenuButton");
			Assert.Contains("url: mailto:", play.Do("tap MenuReport"));
			play.Do("pause");
			Assert.DoesNotContain("ad: good ad", play.Do("resume"));
			play.Do("pause");
			Assert.Contains("ad: good ad", play.Do("resume"));
		}
	}

	[Fact]
	public void StoreLinkFromThePageOpensAfterYes()
	{
		using (var play = new StagePlay())
		{
			play.PlayStage2();
			Assert.Contains("label ConfirmationText:", play.Do("page CommonWebView market://details?id=hotel2"));
			var yes = play.Do("tap Yes");
			Assert.True(yes.IndexOf("sound: タップ") < yes.IndexOf("url: market://details?id=hotel2"));
			Assert.Contains("webview: CommonWebView hidden", yes);
			Assert.DoesNotContain("Yes", play.Taps);
			play.Do("pause");
			Assert.DoesNotContain("ad: good ad", play.Do("resume"));
		}
	}

	[Fact]
	public void StoreLinkConfirmationCloses()
	{
		using (var play = new StagePlay())
		{
			play.PlayStage2();
			play.Do("page CommonWebView market://details?id=hotel2");
			var close = play.Do("tap Close");
			Assert.Contains("webview: CommonWebView hidden", close);
			Assert.DoesNotContain("url:", close);
			Assert.DoesNotContain("Close", play.Taps);
		}
	}

	[Fact]
	public void ActViewsFitTheirBasesAndTheBannerFrameSitsOnTheBanner()
	{
		using (var play = new StagePlay())
		{
			play.Do("pref DpiRatio 0.5");
			play.Do("pref Device SO-01");
			play.Do("pref ToolPos 40");
			play.Do("pref ステージ2_クリア 1");
			play.Do("tap Select");
			var stage = play.Do("tap Stage2");
			Assert.Contains("/hotel/webview/veldetro/icon.php?bkcolor=000000&os=1&aid=0&device=SO-01&iconsize=40", stage);
			Assert.Contains("webview: webViewObjectIcon margins 24 88 536 968", stage);
			Assert.Contains("webview: webViewObjectIcon shown", stage);
			Assert.Contains("/hotel/webview/veldetro/bana.php?bkcolor=000000&os=1&aid=0&device=SO-01&iconsize=320", stage);
			Assert.Contains("webview: webViewObjectbana shown", stage);
			// shown again after their destroy, each loads the same URL
			var icon = Object.FindObjectOfType<VeldeTroWebViewIcon>();
			var bana = Object.FindObjectOfType<VeldeTroWebViewbana>();
			icon.iconDestory();
			bana.iconDestory();
			play.Do("wait 0");
			icon.WebIconDisp();
			bana.WebIconDisp();
			var again = play.Do("wait 0");
			Assert.Matches("(?m)webview: webViewObjectIcon load \\S+/icon\\.php\\?bkcolor=000000&os=1&aid=0&device=SO-01&iconsize=40$", again);
			Assert.Matches("(?m)webview: webViewObjectbana load \\S+/bana\\.php\\?bkcolor=000000&os=1&aid=0&device=SO-01&iconsize=320$", again);
			// 100 px of banner plus ToolPos 40 above the screen's bottom (-568 in the stage camera's world)
			var frame = Host.SceneObjects.First(go => go.name == "BannerFrame");
			Assert.Equal(-428f, frame.transform.position.y);
		}
	}
}
