using System.Collections.Generic;

/// <summary>
/// ステージ中だけ使うフラグ
/// シーンをまたいで残さないよう、BaseGameManager が破棄される時に AllDelete で全部消す。
/// </summary>
public static class Session
{
	static Dictionary<string, bool> booleans = new Dictionary<string, bool>();

	/// <summary> フラグを取得（無ければ defaultvalue） </summary>
	public static bool GetBoolean( string key, bool defaultvalue = false )
	{
		bool value;
		return booleans.TryGetValue( key, out value ) ? value : defaultvalue;
	}

	/// <summary> フラグを設定 </summary>
	public static void SetBoolean( string key, bool value )
	{
		booleans[key] = value;
	}

	/// <summary> フラグを全部消す </summary>
	public static void AllDelete()
	{
		booleans.Clear();
	}
}
