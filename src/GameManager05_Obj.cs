using System;

public partial class GameManager05 : BaseGameManager
{
	/// <summary>
	/// ステージのオブジェクト参照（インスペクター用）
	/// ステージ5の処理はどれも読まないので中身は無い
	/// </summary>
	[Serializable]
	private struct Obj
	{
	}
}
