using System;

public partial class GameManager06 : BaseGameManager
{
	/// <summary>
	/// アップ画面のオブジェクト参照
	/// ステージ6の処理はどれも読まないので中身は無い
	/// </summary>
	[Serializable]
	private struct UpObj
	{
	}
}
