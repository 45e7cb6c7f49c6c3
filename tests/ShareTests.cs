// Job 16 (screenshot, share panel, clipboard), played through the player stand-in from stage 2's menu.
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class ShareTests
{
	static T Shown<T>(string name) where T : Component
	{
		return Host.SceneObjects.First(go => go.name == name && go.activeInHierarchy).GetComponent<T>();
	}

	[Fact]
	public void MenuScreenShotFlashesShowsTheCaptureAndBringsTheBannerBack()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage2();
			Assert.Contains("webview: 下段バナー hidden", play.Do("tap MenuButton"));
			var shot = play.Do("tap ScreenShot");
			Assert.Contains("sound: 撮影", shot);
			Assert.Contains("label ScreenShotView: スクリーンショット", shot);
			Assert.Equal(640, Shown<UI2DSprite>("ScreenShotImage").sprite2D.texture.width);
			Assert.Contains("webview: 下段バナー shown", play.Do("tap ShareClose"));
			Assert.DoesNotContain("ShareClose", play.Taps);
		}
	}

	[Fact]
	public void SharePanelDownloadsItsTextAndShowsANewCapture()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage2();
			play.Do("tap MenuButton");
			var open = play.Do("tap ShareOpen");
			Assert.Contains("webview: メニュー内レクタングル hidden", open);
			Assert.Contains("server: POST /hotel/share/str.php?os=android [com=0]", open);
			Assert.Equal("path=/hotel/share/str.php&os=android&com=0", Shown<UIInput>("ShareText").value);
			Assert.Contains("sound: ボタン", play.Do("tap ShareTakeShot"));
			Assert.Equal(1136, Shown<UITexture>("ShareImage").mainTexture.height);
			Assert.Contains("webview: メニュー内レクタングル shown", play.Do("tap ShareClose"));
		}
	}

	[Fact]
	public void CameraViewCopiesToTheDeviceClipboard()
	{
		using (var play = new StagePlay())
		{
			play.OpenStage2();
			play.Do("tap MenuButton");
			Assert.Contains("label CameraView: カメラ", play.Do("tap CameraShot"));
			Assert.NotNull(Shown<UI2DSprite>("CameraImage").sprite2D);
			play.Do("tap ClipBoard");
			Assert.Equal("テスト1", Host.Clipboard);
			play.Do("tap CameraClose");
			Assert.DoesNotContain("ClipBoard", play.Taps);
		}
	}
}
