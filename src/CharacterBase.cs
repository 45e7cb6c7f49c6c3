/*
 * Drives one conversation speaker, made of a character sprite, a face sprite and a name plate.
 * PlateChange reads a dialogue line and hides the whole speaker when the plate name is empty or
 * "無". Otherwise it shows the character unless the plate type is Name, strips a "？？？(" or "無("
 * wrapper to get the character tag for the FaceData lookup, and then writes the name plate. Init
 * hides the object and resets the plate, and the colour methods grey the speaker out or restore
 * it.
 */
using UnityEngine;
using System.Collections.Generic;
using static TextPlate;

public class CharacterBase : MonoBehaviour {
	
	[SerializeField]
	private UI2DSprite character = null;
	
	[SerializeField]
	private UI2DSprite face = null;
	
	[SerializeField]
	private TextPlate.NamePlate nameplate = null;
	
	public bool IsActive
	{
		get { return CacheGameObj.activeSelf; }
		set { CacheGameObj.SetActive(value); }
	}
	
	private GameObject cache_gameobj = null;
	/// <summary>
	/// Looks up gameObject on first access and then reuses the stored reference.
	/// </summary>
	public GameObject CacheGameObj
	{
		get
		{
			if(cache_gameobj == null) {
				cache_gameobj = gameObject;
			}
			return cache_gameobj;
		}
	}
	
	public TextPlate.NamePlate Nameplate
	{
		get { return nameplate; }
	}
	
	private Dictionary<string, Sprite> facelist = new Dictionary<string, Sprite>();
	
	public void Init()
	{
		IsActive = false;
		nameplate.Init();
	}
	
	/// <summary>
	/// カラー処理 有効無効 ダーク、ライトテキスト
	/// </summary>
	/// <param name="dark">Dark.</param>
	public void CharacterColor(bool dark)
	{
		nameplate.PlateColor(dark);
		character.color = dark ? Color.gray : Color.white;
	}
	
	/// <summary>
	/// プレートの有効無効を切り替える
	/// </summary>
	/// <param name="active">Active.</param>
	public void PlateActive(bool active)
	{
		// An already hidden speaker stays hidden, so this call can only switch an active plate off
		// or leave it on.
		if(IsActive) {
			IsActive = active;
		}
	}
	
	/// <summary>
	/// プレートの色を切り替える
	/// </summary>
	public void PlateColor(bool dark)
	{
		// The sprites are tinted only while the speaker is shown, but the name plate is tinted in
		// every case.
		if(IsActive) {
			character.color = dark ? Color.gray : Color.white;
			face.color = dark ? Color.gray : Color.white;
		}
		nameplate.PlateColor(dark);
	}
	
	/// <summary>
	/// プレートの切り替え
	/// </summary>
	public void PlateChange(TextData.Data.Content.Line linedeta, FaceData facedata)
	{
		string platename = linedeta.platename;	// プレートに表示する名前
		string facetag = linedeta.face;			// 表情の文字列
		PointType pointtype = linedeta.pointtype;	// 文字送りタイプ
		PlateType platetype = linedeta.platetype;	// プレートの切り替えタイプ
		
		// プレート名が無し、または「無」なら、プレートを無効にする
		if(string.IsNullOrEmpty(platename) ||
		   platename == "無")
		{
			IsActive = false;
			nameplate.Init();
			return;
		}
		
		// PlateType.Name means the name plate is shown alone, with the character and face hidden.
		IsActive = platetype != PlateType.Name;
		
		if(IsActive)
		{
			PlateColor(false);
			
			string charatag = platename;
			// The wrapper is removed before the face lookup, so "？？？(X)" and "無(X)" both look up
			// faces under "X".
			if(charatag.Contains("？？？(")) {
				charatag = MyExtention.MultipleReplace(charatag, string.Empty,
				                                  new string[] {"？？？(", ")"});
			} else if(charatag.Contains("無(")) {
				charatag = MyExtention.MultipleReplace(charatag, string.Empty,
				                                  new string[] {"無(", ")"});
			}
			
			SetFace(facedata, charatag, facetag);
		}
		
		// プレートの切り替え
		if(platename.Contains("無("))
		{
			// For "無(X)" the character and face still show, but the name plate keeps whatever it
			// displayed before.
			return;
		}
		
		if(platename.Contains("？？？("))
		{
			// The name plate shows only "？？？", while the face still comes from the wrapped tag.
			platename = "？？？";
		}
		
		nameplate.IsActive = true;
		nameplate.NameLabel = platename;
		nameplate.PlateColor(false);
	}
	
	public void SetFace(FaceData facedata, string charatag, string facetag)
	{
		// An empty face tag, or a tag with no matching sprite, leaves the current face in place.
		if(string.IsNullOrEmpty(facetag)) {
			return;
		}
		
		Sprite sprite = facedata.GetCharaFace(charatag, facetag);
		if(sprite != null) {
			this.face.sprite2D = sprite;
		}
	}
}
