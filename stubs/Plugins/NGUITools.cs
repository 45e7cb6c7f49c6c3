// Stand-in for NGUI's NGUITools (AddChild, SetActive) and Localization (the language list read from
// Resources/Localization, a CSV whose first line is KEY,English,Japanese,...).
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab under the parent, at its origin, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}
}

public static class Localization
{
	static string[] mLanguages;

	/// <summary>The languages of the localization file's header (null without the file).</summary>
	public static string[] knownLanguages
	{
		get
		{
			if (mLanguages == null)
			{
				TextAsset asset = Resources.Load<TextAsset>("Localization");
				if (asset != null)
				{
					string header = asset.text.Split('\n')[0].Trim('\r', '\uFEFF');
					string[] cols = header.Split(',');
					mLanguages = new string[cols.Length - 1];
					for (int i = 1; i < cols.Length; ++i) mLanguages[i - 1] = cols[i].Trim();
				}
			}
			return mLanguages;
		}
	}

	/// <summary>The chosen language, kept in PlayerPrefs "Language"; the first known one by default.</summary>
	public static string language
	{
		get
		{
			string[] known = knownLanguages;
			return PlayerPrefs.GetString("Language", known != null && known.Length > 0 ? known[0] : "English");
		}
		set
		{
			PlayerPrefs.SetString("Language", value);
		}
	}
}
