/*
 * Creates one WebView child per entry in the banner, rectangle and icon lists of the setting when
 * it wakes, and keys each view by its ad name in one of three dictionaries. Show and hide calls go
 * through Select, which picks one view by name or every view of that kind. An unnamed rectangle
 * hide records the rectangles that had a web view, and the unnamed rectangle show works only on
 * that record. The full-screen ads go straight to AdNetwork by a fixed key, and GoodAdShow reads
 * and clears the static IsExclusion flag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 広告の管理
/// ・設定（AdSetting）にあるバナー、レクタングル、アイコンの WebView を起動時に作り、
///   スクリプトから渡された名前で表示・非表示を切り替える（名前が空なら、その種類すべて。
///   ただしレクタングルの名前なし表示は、直前の名前なし非表示で消したものだけを戻す）
/// ・シーンをまたいで残る。二つ目以降の AdManager は自分を消す
/// </summary>
public class AdManager : Singleton<AdManager>
{
	#region static

	/// <summary>
	/// 広告を出す設定か（設定 "ad" が "on" の時。既定は off）
	/// </summary>
	public static bool IsAd
	{
		// The match is exact, so a stored "On" or "1" still counts as off.
		get{ return PlayerPrefs.GetString( "ad", "off" ) == "on"; }
	}

	/// <summary>
	/// ゲーム自身が他のアプリへ切り替えた時に立てる
	/// 立っていれば、次の復帰時の GoodAdShow を一度だけ出さずにフラグを下ろす
	/// </summary>
	public static bool IsExclusion{ get; set; }

	#endregion

	#region Fields

	[SerializeField] Camera adcamera = null;

	/// <summary>
	/// This is only the initial value; Unity replaces it with the serialized inspector data when
	/// the component is loaded.
	/// </summary>
	[SerializeField] AdSetting setting = DefaultSetting();

	/// <summary>
	/// Awake fills these with Dictionary.Add, so a name repeated within one list throws and the
	/// remaining views are never created. The same name may appear in two different lists.
	/// </summary>
	Dictionary<string, AdWebViewBanner> banners    = new Dictionary<string, AdWebViewBanner>();
	Dictionary<string, AdWebViewBanner> rectangles = new Dictionary<string, AdWebViewBanner>();
	Dictionary<string, AdWebViewIcon>   icons      = new Dictionary<string, AdWebViewIcon>();

	/// <summary> 名前なしの RectangleHide で消したレクタングル </summary>
	List<AdWebViewBanner> hidden_rectangles = new List<AdWebViewBanner>();

	#endregion

	/// <summary> 広告の位置計算に使うカメラ（未設定ならメインカメラ） </summary>
	public Camera AdCamera
	{
		get{ return adcamera != null ? adcamera : Camera.main; }
	}

	void Awake()
	{
		// Returning here keeps a duplicate manager from building a second set of web views before
		// it is destroyed.
		if( Instance != null && Instance != this )
		{
			Destroy( gameObject );
			return;
		}
		// The views are created below as children of this object, so they also survive scene
		// loads.
		DontDestroyOnLoad( gameObject );

		foreach( var param in setting.webview.banner )
		{
			var view = CreateView<AdWebViewBanner>( param.name );
			view.BannerInit( param );
			banners.Add( param.name, view );
		}
		foreach( var param in setting.webview.rectangle )
		{
			var view = CreateView<AdWebViewBanner>( param.name );
			view.RectangleInit( param );
			rectangles.Add( param.name, view );
		}
		foreach( var param in setting.webview.icon )
		{
			var view = CreateView<AdWebViewIcon>( param.name );
			view.Init( param );
			icons.Add( param.name, view );
		}
	}

	/// <summary> WebView を載せる子オブジェクトを作る（オブジェクト名 = 広告の名前） </summary>
	T CreateView<T>( string viewname ) where T : Component
	{
		var obj = new GameObject( viewname );
		// Parenting to the manager puts each view under the persistent object and names it in the
		// hierarchy.
		obj.transform.parent = transform;
		return obj.AddComponent<T>();
	}

	#region Banner

	public void BannerShow( string name = "" )
	{
		foreach( var view in Select( banners, name ) )
			view.Show();
	}

	public void BannerHide( string name = "" )
	{
		foreach( var view in Select( banners, name ) )
			view.Hide();
	}

	#endregion

	#region Rectangle

	public void RectangleShow( string name = "" )
	{
		// The unnamed show uses only the list from the last unnamed hide. Before any unnamed hide
		// that list is empty, so RectangleShow() shows nothing. A named show does not change the
		// list.
		foreach( var view in string.IsNullOrEmpty( name ) ? hidden_rectangles : Select( rectangles, name ) )
			view.Show();
	}

	public void RectangleHide( string name = "" )
	{
		// The snapshot is taken before hiding and is replaced on every unnamed hide. For example,
		// if A and B exist and only A has IsWebView set, the list becomes [A]; both are hidden,
		// and a later RectangleShow() brings back only A.
		if( string.IsNullOrEmpty( name ) )
			hidden_rectangles = new List<AdWebViewBanner>( rectangles.Values ).FindAll( view => view.IsWebView );
		foreach( var view in Select( rectangles, name ) )
			view.Hide();
	}

	#endregion

	#region Icon

	public void IconShow( string name = "" )
	{
		foreach( var view in Select( icons, name ) )
			view.Show();
	}

	public void IconHide( string name = "" )
	{
		foreach( var view in Select( icons, name ) )
			view.Hide();
	}

	#endregion

	/// <summary> 名前の WebView（空ならすべて、無い名前なら無し） </summary>
	static IEnumerable<T> Select<T>( Dictionary<string, T> views, string name )
	{
		// Null also counts as empty, so passing null selects every view of that kind.
		if( string.IsNullOrEmpty( name ) )
			return views.Values;

		T view;
		// An unknown name gives an empty sequence, so a misspelled name silently does nothing.
		return views.TryGetValue( name, out view ) ? new[]{ view } : new T[0];
	}

	#region 広告ネットワークの画面（SDK が出す全画面広告）

	/// <summary> インタースティシャル広告 </summary>
	public void InterstitialShow()
	{
		AdNetwork.Show( "interstitial" );
	}

	/// <summary> おすすめアプリ一覧 </summary>
	public void MoreAppShow()
	{
		AdNetwork.Show( "more apps" );
	}

	/// <summary> 復帰時の広告（ゲーム自身が切り替えた後の復帰なら一度だけ出さない） </summary>
	public void GoodAdShow()
	{
		// The flag is used up on the first call: that call clears it and shows nothing, and the
		// next call shows the ad.
		if( IsExclusion )
		{
			IsExclusion = false;
			return;
		}
		AdNetwork.Show( "good ad" );
	}

	#endregion

	#region 既定の設定

	/// <summary> スクリプトが使う名前の広告（640x1136 の画面で置き場所を決めてある） </summary>
	static AdSetting DefaultSetting()
	{
		// The margins are left, top, right and bottom. On a 640x1136 screen, both rectangles work
		// out to 640-20-20=600 wide, and 1136-468-168 = 1136-318-318 = 500 high. The icon is
		// 640-536-24 = 80 wide and 1136-120-936 = 80 high.
		var setting = new AdSetting();
		var webview = setting.webview;
		webview.banner.Add( new AdSetting.WebView.BannerList{ name = "下段バナー", gravity = AdSetting.WebView.Gravity.BOTTOM } );
		webview.banner.Add( new AdSetting.WebView.BannerList{ name = "アップ画面下段バナー", gravity = AdSetting.WebView.Gravity.BOTTOM } );
		webview.rectangle.Add( new AdSetting.WebView.BannerList{ name = "メニュー内レクタングル", gravity = AdSetting.WebView.Gravity.CENTER, margin = new AdSetting.WebView.Margin( 20, 468, 20, 168 ) } );
		webview.rectangle.Add( new AdSetting.WebView.BannerList{ name = "クリア時レクタングル", gravity = AdSetting.WebView.Gravity.CENTER, margin = new AdSetting.WebView.Margin( 20, 318, 20, 318 ) } );
		webview.icon.Add( new AdSetting.WebView.Icon{ name = "アイテムアイコン", margin = new AdSetting.WebView.Margin( 536, 120, 24, 936 ) } );
		return setting;
	}

	#endregion
}
