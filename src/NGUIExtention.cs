using UnityEngine;

/// <summary>
/// 拡張メソッド（NGUI のウィジェット）
/// </summary>
public static class NGUIExtention
{
	/// <summary> ウィジェットの表示・非表示 </summary>
	public static void SetActive( this UIWidget widget, bool value )
	{
		widget.cachedGameObject.SetActive( value );
	}

	/// <summary> ウィジェットの色 </summary>
	public static void SetColor( this UIWidget widget, Color color )
	{
		widget.color = color;
	}

	/// <summary> ウィジェットのアルファだけ変える </summary>
	public static void SetColor( this UIWidget widget, float alpha )
	{
		widget.alpha = alpha;
	}
}
