/*
 * Adds a speaker name label, readable and writable as text, on top of the base text-sending type.
 */
using System;

using UnityEngine;

[Serializable]
public class TextSend : BaseTextSend
{
	#region Field

	// 名前
	[SerializeField] protected UILabel name_label = null;

	#endregion

	#region Properties

	/// <summary> 名前を取得・設定 </summary>
	public string NameLabel
	{
		get{ return this.name_label.text; }
		set{ this.name_label.text = value; }
	}

	#endregion
}
