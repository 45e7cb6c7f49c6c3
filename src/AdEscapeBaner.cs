using UnityEngine;

/// <summary>
/// タイトルの脱出ゲーム紹介アイコン
/// 起動時に Escape モードのアイコン WebView を作る。ゲームを始める時に Hide で消す。
/// </summary>
public class AdEscapeBaner : MonoBehaviour
{
	[SerializeField] AdSetting.WebView.Icon icon = new AdSetting.WebView.Icon{
		mode = AdSetting.WebView.Mode.Escape,
		margin = new AdSetting.WebView.Margin( 24, 120, 536, 936 ),
		automaticDisplay = true,
	};

	AdWebViewIcon webview;

	void Start()
	{
		webview = gameObject.AddComponent<AdWebViewIcon>();
		webview.Init( icon );
	}

	/// <summary> アイコンを消す </summary>
	public void Hide()
	{
		webview.Hide();
	}
}
