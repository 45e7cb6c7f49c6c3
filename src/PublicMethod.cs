using System;
using System.Text;

/// <summary>
/// どこからでも使う共通処理
/// </summary>
public static class PublicMethod
{
	/// <summary> 引数をつなげて一つの文字列にする </summary>
	public static string StringBuild( params object[] values )
	{
		StringBuilder sb = new StringBuilder();
		for( int i = 0; i < values.Length; i++ )
			sb.Append( values[i] );
		return sb.ToString();
	}

	/// <summary>
	/// URL 用にエスケープする
	/// 空白は "+" ではなく "%20" にする（mailto の件名でそのまま読めるように）
	/// </summary>
	public static string MyEscapeURL( string text )
	{
		return Uri.EscapeDataString( text );
	}

	/// <summary>
	/// 時間を計る演出の前に呼ぶ
	/// 途中でGCが走って止まらないよう、先にゴミを回収しておく
	/// </summary>
	public static void Acceleration()
	{
		GC.Collect();
	}
}
