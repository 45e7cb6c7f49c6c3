using UnityEngine;

/// <summary>
/// ゲームサーバーの接続先
/// 他のサーバー設定と同じく PlayerPrefs から読む（"serverurl"、末尾は "/"）。
/// </summary>
public static class ServerExamination
{
	public static string BaseURL
	{
		get{ return PlayerPrefs.GetString( "serverurl", "" ); }
	}
}
