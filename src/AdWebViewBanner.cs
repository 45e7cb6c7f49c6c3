/*
 * Places one WebViewObject as a banner or rectangle ad and switches its visibility. Either init
 * method creates the view on first use, loads a page chosen from the settings and applies margins;
 * later calls reuse the same view. Every visibility change goes through IsWebView, which records
 * the flag and passes it on only once the view exists.
 */
using UnityEngine;

/// <summary>
/// * 大まかな説明
/// ・このスクリプトはバナーアドメール用のWebViewオブジェクトを制御するプログラムです
/// ・実行時にWebViewObjectが作られます
/// </summary>
public class AdWebViewBanner : MonoBehaviour
{
	private WebViewObject webviewobj;

	/// <summary>
	/// WebViewObjectの表示
	/// メソッドShow or Hideでも表示可能
	/// trueだとON、falseだとOFF
	/// </summary>
	private bool iswebview = false;
	public bool IsWebView
	{
		get{return iswebview;}
		set{
			// If this is set before an init method, only the flag is recorded; the view created
			// later is not updated from it.
			iswebview = value;
			Debug.Log( "WebView------>" + gameObject.name + ( iswebview ? "/On" : "/Off") );
			if( webviewobj != null )
			{
				webviewobj.SetVisibility( iswebview );
			}
		}
	}

	/// <summary>
	/// バナー初期化
	/// </summary>
	/// <param name="param">AdSetting.WebView.BannerList型になります</param>
	public void BannerInit( AdSetting.WebView.BannerList param )
	{
		AdSetting.WebView.Margin t_margin = param.margin;
		string t_url = string.Empty;

		if( webviewobj == null )
		{
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init ((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
				return;
			}
			);
		}

		t_url = PublicMethod.StringBuild( ServerExamination.BaseURL, "webview/banner/footer.php", 
							  "?os=", "android", 
							  "&aid=", "YOUR_AD_APP_ID", 
							  "&type=", param.TypeToString );
		// The footer page built above is replaced only for TOP; CENTER and any other gravity keep
		// it.
		if( param.gravity == AdSetting.WebView.Gravity.TOP )
		{
			t_url = PublicMethod.StringBuild( ServerExamination.BaseURL, "webview/banner/header.php", 
								  "?os=", "android", 
								  "&aid=", "YOUR_AD_APP_ID", 
								  "&type=", param.TypeToString );
			// The ad is a 50-point-high band scaled by WebDpiRatio. At ratio 2 on a 1920-high
			// screen, TOP sets Bottom to 1820 and the default sets Top to 1820, leaving 100 pixels
			// at that edge.
			t_margin.Bottom = Screen.height - Mathf.CeilToInt( 50 * DeviceInfo.WebDpiRatio );
		}
		else if( param.gravity == AdSetting.WebView.Gravity.CENTER )
		{
			// This centers the band vertically: at height 1920 and ratio 2, Top = 1920 - 1010 =
			// 910 and Bottom = 960 - 50 = 910.
			t_margin.Top    = Screen.height - Mathf.CeilToInt( ( Screen.height / 2 ) + ( 25 * DeviceInfo.WebDpiRatio ) );
			t_margin.Bottom = Mathf.CeilToInt( ( Screen.height / 2 ) - ( 25 * DeviceInfo.WebDpiRatio ) );
		}
		else
		{
			t_margin.Top    = Screen.height - Mathf.CeilToInt( 50 * DeviceInfo.WebDpiRatio );
		}
		// The banner is 320 points wide and centered across the screen. Width 1080 at ratio 2
		// gives Left = 540 - 320 = 220 and Right = 1080 - 860 = 220.
		t_margin.Left = Mathf.CeilToInt( Screen.width / 2 - ( 160 * DeviceInfo.WebDpiRatio ) );
		t_margin.Right = Screen.width - Mathf.CeilToInt( ( Screen.width / 2 ) + ( 160 * DeviceInfo.WebDpiRatio ) );

		webviewobj.LoadURLWithData( t_url );

		Debug.Log( "WebViewURL->" + t_url );
		Debug.Log( PublicMethod.StringBuild( "AdWebViewBanner-->RectangleInit ", t_margin.ToString() ) );
		webviewobj.SetMargins( t_margin.Left, t_margin.Top, t_margin.Right, t_margin.Bottom );
		if( param.automaticDisplay == true )
		{
			IsWebView = true;
		}
	}

	/// <summary>
	/// 矩形アドメール初期化
	/// </summary>
	/// <param name="param">AdSetting.WebView.BannerList型になります</param>
	public void RectangleInit( AdSetting.WebView.BannerList param )
	{
		string t_customURL = PublicMethod.StringBuild( ServerExamination.BaseURL, "webview/banner/rectangle.php", 
								   "?os=", "android", 
								   "&aid=", "YOUR_AD_APP_ID", 
								   "&type=", param.TypeToString );
		if( webviewobj == null )
		{
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init ((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
				return;
			}
			);
		}
		webviewobj.LoadURLWithData( t_customURL );

		// Unlike BannerInit, the rectangle uses the configured margins as given.
		AdSetting.WebView.Margin margin = param.margin;
		Debug.Log( PublicMethod.StringBuild( "AdWebViewBanner-->RectangleInit ", margin.ToString() ) );
		webviewobj.SetMargins( margin.Left, margin.Top, margin.Right, margin.Bottom );
		if( param.automaticDisplay == true )
		{
			Show();
		}
	}

	/// <summary>
	/// Hideメソッドのバリエーション対応用
	/// Showメソッドで表示
	/// </summary>
	public void Show()
	{
		IsWebView = true;
	}

	/// <summary>
	/// Showメソッドのバリエーション対応用
	/// Hideメソッドで非表示
	/// </summary>
	public void Hide()
	{
		IsWebView = false;
	}
}
