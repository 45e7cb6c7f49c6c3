// Screenshot, share panel and clipboard, played through the player stand-in from stage 2's menu.
using Xunit;

public class ShareTests
{
	[Fact]
	public void MenuScreenShotFlashesShowsTheCaptureAndBringsTheBannerBack()
	{
		using (var play = new StagePlay())
		{
			// Stage 2 with its tutorial closed, so the menu can be tapped.
			play.PlayStage2();
			// Opening the menu hides the bottom banner, and closing the share view shows it again.
			Assert.Contains("webview: 下段バナー hidden", play.Do("tap MenuButton"));
			var shot = play.Do("tap ScreenShot");
			Assert.Contains("sound: 撮影", shot);
			Assert.Contains("label ScreenShotView: スクリーンショット", shot);
			Assert.Contains("image ScreenShotImage: 326x580", shot);
			Assert.Contains("webview: 下段バナー shown", play.Do("tap ShareClose"));
			Assert.DoesNotContain("ShareClose", play.Taps);
		}
	}

	[Fact]
	public void SharePanelDownloadsItsTextAndShowsANewCapture()
	{
		using (var play = new StagePlay())
		{
			play.PlayStage2();
			play.Do("tap MenuButton");
			var open = play.Do("tap ShareOpen");
			Assert.Contains("webview: メニュー内レクタングル hidden", open);
			// Opening the share panel posts com=0 to the share text page; the label shows the
			// server's echoed reply.
			Assert.Contains("server: POST /hotel/share/str.php?os=android [com=0]", open);
			Assert.Contains("label ShareText: path=/hotel/share/str.php&os=android&com=0", open);
			var shot = play.Do("tap ShareTakeShot");
			Assert.Contains("sound: ボタン", shot);
			Assert.Contains("image ShareImage: 640x1136", shot);
			var close = play.Do("tap ShareClose");
			Assert.Contains("webview: メニュー内レクタングル shown", close);
			// Closing restores only the menu rectangle that opening hid, not the clear-time
			// rectangle.
			Assert.DoesNotContain("webview: クリア時レクタングル shown", close);
		}
	}

	[Fact]
	public void CameraViewCopiesToTheDeviceClipboard()
	{
		using (var play = new StagePlay())
		{
			play.PlayStage2();
			play.Do("tap MenuButton");
			var shot = play.Do("tap CameraShot");
			Assert.Contains("label CameraView: カメラ", shot);
			Assert.Contains("image CameraImage: 270x380", shot);
			// Tapping the clipboard button puts the text on the device clipboard.
			Assert.Contains("clipboard: テスト1", play.Do("tap ClipBoard"));
			play.Do("tap CameraClose");
			// After the camera view closes, its clipboard button can no longer be tapped.
			Assert.DoesNotContain("ClipBoard", play.Taps);
		}
	}
}
