/*
 * Shows an icon ad in a WebViewObject sized from the configured margins. Init picks one of two
 * page addresses by mode, then creates, loads, positions and optionally shows the view, but only
 * on its first call. Show and Hide switch visibility on the view directly, so Init must run before
 * them.
 */
using UnityEngine;

/// <summary>
/// * 大まかな説明
/// ・このスクリプトはアイコンアドメール用のWebViewオブジェクトを制御するプログラムです
/// ・実行時にWebViewObjectが作られます
/// </summary>
public class AdWebViewIcon : MonoBehaviour
{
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
			iswebview = value;
			Debug.Log( "AdWebViewIcon------>" + gameObject.name + ( iswebview ? "/On" : "/Off") );
			if( webviewobj != null )
			{
				Debug.LogWarning( "AdWebViewIcon--->Init Err!!" );
				webviewobj.SetVisibility( iswebview );
			}
		}
	}

	private WebViewObject webviewobj;
	private bool isinit = false;

	/// <summary>
	/// WebViewObject生成
	/// </summary>
	public void Init( AdSetting.WebView.Icon param )
	{
		AdSetting.WebView.Margin margin = param.margin;
		string t_customURL = string.Empty;

		// The icon size is the smaller margin dimension times DpiRatio, rounded up: width 60 and
		// height 50 at ratio 2 give 100.
		int size = Mathf.CeilToInt( Mathf.Min( margin.Width, margin.Height ) * DeviceInfo.DpiRatio );
		Debug.Log( "size--->" + size );

		if( AdSetting.WebView.Mode.Escape == param.mode )
		{
			t_customURL = PublicMethod.StringBuild( ServerExamination.BaseURL.Replace("hotel", "ap_bana"), 
			                          "escape_webview/escape_icon.php", 
			                          "?os=", "android", 
			                          "&aid=", "YOUR_AD_APP_ID", 
			                          "&iconsize=", size, 
			                          "&bkcolor=FFFFFF" );
		}
		else
		{
			t_customURL = PublicMethod.StringBuild( ServerExamination.BaseURL, 
			                          "webview/icon.php", 
			                          "?os=", "android", 
			                          "&aid=", "YOUR_AD_APP_ID", 
			                          "&type=", param.TypeToString,
			                          "&iconsize=", size, 
			                          "&bkcolor=FFFFFF" );
		}

		// On later calls the view already exists, so the newly built URL and these margins are not
		// applied.
		if( webviewobj == null )
		{
			webviewobj = gameObject.AddComponent<WebViewObject>();
			webviewobj.Init ((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
				return;
			});
			
			Debug.Log( "AdWebViewIcon-->Init URL：" + t_customURL );
			
			Debug.Log( "AdWebViewIcon-->Init " + margin.ToString() );
			webviewobj.LoadURL( t_customURL );
			webviewobj.SetMargins( margin.Left, margin.Top, margin.Right, margin.Bottom );

			if( param.automaticDisplay == true )
			{
				Show();
			}
		}
	}

	/// <summary>
	/// Hideメソッドのバリエーション対応用
	/// Showメソッドで表示
	/// </summary>
	public void Show()
	{
		Debug.Log( "AdWebViewIcon--->Show" );
		// Unlike the IsWebView setter, this uses the view without a null check and sets the flag
		// directly, so the setter's logging is skipped.
		webviewobj.SetVisibility( true );
		iswebview = true;
	}

	/// <summary>
	/// 非推奨
	/// Showメソッドで表示
	/// </summary>
	[System.Obsolete( "非推奨の表示メソッドです。Showを使って下さい。" )]
	public void VisibilityOff()
	{
		// This forwards to Show, so calling it makes the view visible.
		Show();
	}

	/// <summary>
	/// 非推奨
	/// Hideメソッドで非表示
	/// </summary>
	[System.Obsolete( "非推奨の非表示メソッドです。Hideを使って下さい。" )]
	public void VisibilityOn()
	{
		// This forwards to Hide, so calling it hides the view.
		Hide();
	}

	/// <summary>
	/// Showメソッドのバリエーション対応用
	/// Hideメソッドで非表示
	/// </summary>
	public void Hide()
	{
		Debug.Log( "AdWebViewIcon--->Hide" );
		webviewobj.SetVisibility( false );
		iswebview = false;
	}
}
