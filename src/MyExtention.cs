using UnityEngine;

/// <summary>
/// 拡張メソッド（Unity の型と文字列）
/// </summary>
public static class MyExtention
{
	#region Component

	/// <summary> コンポーネントの付いたオブジェクトの表示・非表示 </summary>
	public static void SetActive( this Component component, bool value )
	{
		component.gameObject.SetActive( value );
	}

	#endregion

	#region Color

	/// <summary> スプライトのアルファだけ変える </summary>
	public static void SetColor( this SpriteRenderer sprite, float alpha )
	{
		Color color = sprite.color;
		color.a = alpha;
		sprite.color = color;
	}

	#endregion

	#region Label

	/// <summary> ラベルの表示・非表示（text が null なら文字はそのまま） </summary>
	public static void SetLabel( UILabel label, bool active, string text = null )
	{
		if( text != null )
			label.text = text;
		label.gameObject.SetActive( active );
	}

	/// <summary> ラベルの表示・非表示と文字、色 </summary>
	public static void SetLabel( UILabel label, bool active, string text, Color color )
	{
		label.color = color;
		SetLabel( label, active, text );
	}

	#endregion

	#region string

	/// <summary> olds をすべて replace に置き換える </summary>
	public static string MultipleReplace( this string self, string replace, params string[] olds )
	{
		for( int i = 0; i < olds.Length; i++ )
			self = self.Replace( olds[i], replace );
		return self;
	}

	/// <summary> values のどれかを含んでいるか </summary>
	public static bool MultipleContains( this string self, params string[] values )
	{
		for( int i = 0; i < values.Length; i++ )
		{
			if( self.Contains( values[i] ) )
				return true;
		}
		return false;
	}

	#endregion
}
