/*
 * Holds per-character face sprites set in the inspector and looks them up by character tag and
 * face substring. Awake copies the list into a dictionary keyed by tag, and a later entry with the
 * same tag replaces an earlier one. GetCharaFace returns the first sprite in that character's list
 * whose name contains the face tag, or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FaceData : MonoBehaviour {
	
	[Serializable]
	public struct CharaFace
	{
		public string tag;
		public List<Sprite> faces;
	}
	
	[SerializeField]
	private List<CharaFace> charafaces;
	
	private Dictionary<string, List<Sprite>> charafacelist =
		new Dictionary<string, List<Sprite>>();
	
	private void Awake()
	{
		Init();
	}
	
	/// <summary>
	///  リソース読み込み
	/// </summary>
	[ContextMenu("Init")]
	private void Init()
	{
		if(charafaces == null) {
			return;
		}
		
		for(int i = 0;i < charafaces.Count;i++)
		{
			// The body doesn't depend on j, so each tag is written once per sprite, and an entry
			// with an empty face list is never added.
			for(int j = 0;j < charafaces[i].faces.Count;j++)
			{
				string key = charafaces[i].tag;
				List<Sprite> value = charafaces[i].faces;
				
				if(!charafacelist.ContainsKey(key)) {
					charafacelist.Add(key, value);
				} else {
					charafacelist[key] = value;
				}
			}
		}
	}
	
	/// <summary>
	/// キャラの顔を取得する
	/// </summary>
	/// <returns>The chara face.</returns>
	/// <param name="charatag">Charatag.</param>
	/// <param name="facetag">Facetag.</param>
	public Sprite GetCharaFace(
		string charatag, string facetag)
	{
		if(charafaces == null) {
			return null;
		}
		
		Sprite face = null;
		if(charafacelist.ContainsKey(charatag))
		{
			List<Sprite> spritelist = charafacelist[charatag];
			for(int j = 0;j < spritelist.Count;j++)
			{
				// This is a substring match that stops at the first hit, so list order decides:
				// tag "A" matches a sprite "AB" if it comes first.
				if(spritelist[j].name.Contains(facetag))
				{
					face = spritelist[j];
					break;
				}
			}
		}
		return face;
	}
}
