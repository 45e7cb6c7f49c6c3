using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 広告 WebView の設定
/// AdManager のインスペクターで設定し、AdWebViewBanner / AdWebViewIcon に渡す。
/// </summary>
[System.Serializable]
public class AdSetting
{
	public WebView webview = new WebView();

	[System.Serializable]
	public class WebView
	{
		/// <summary> バナー（下段など） </summary>
		public List<BannerList> banner = new List<BannerList>();
		/// <summary> レクタングル </summary>
		public List<BannerList> rectangle = new List<BannerList>();
		/// <summary> アイコン </summary>
		public List<Icon> icon = new List<Icon>();

		/// <summary> バナーの表示位置 </summary>
		public enum Gravity { TOP, CENTER, BOTTOM }

		/// <summary> アイコンの種類（Escape は脱出ゲーム用のアイコン） </summary>
		public enum Mode { Normal, Escape }

		/// <summary> サーバーに渡す広告の種類 </summary>
		public enum Type { Game, Escape }

		/// <summary> 画面端からの余白（ピクセル） </summary>
		[System.Serializable]
		public struct Margin
		{
			public int Left;
			public int Top;
			public int Right;
			public int Bottom;

			public Margin( int left, int top, int right, int bottom )
			{
				Left   = left;
				Top    = top;
				Right  = right;
				Bottom = bottom;
			}

			/// <summary> 余白の内側の幅 </summary>
			public int Width{ get{ return Screen.width - Left - Right; } }
			/// <summary> 余白の内側の高さ </summary>
			public int Height{ get{ return Screen.height - Top - Bottom; } }

			public override string ToString()
			{
				return string.Format( "Margin Left:{0} Top:{1} Right:{2} Bottom:{3}", Left, Top, Right, Bottom );
			}
		}

		/// <summary> バナー・レクタングル一つ分 </summary>
		[System.Serializable]
		public class BannerList
		{
			public string name;
			public Type type;
			public Gravity gravity = Gravity.BOTTOM;
			public Margin margin;
			public bool automaticDisplay;

			public string TypeToString{ get{ return type.ToString().ToLower(); } }
		}

		/// <summary> アイコン一つ分 </summary>
		[System.Serializable]
		public class Icon
		{
			public string name;
			public Type type;
			public Mode mode;
			public Margin margin;
			public bool automaticDisplay;

			public string TypeToString{ get{ return type.ToString().ToLower(); } }
		}
	}
}
