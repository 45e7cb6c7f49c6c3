// Stand-in for NGUI's widgets: UIWidget, UILabel, UISprite (+ UIAtlas, UISpriteData), UI2DSprite,
// UITexture and UIFont. No art is drawn; each keeps what the scripts set (text, colour, sprite...)
// so the player can show it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;
	[SerializeField] int mDepth = 0;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }

	/// <summary>Would size the widget to its art; there is none.</summary>
	public virtual void MakePixelPerfect() { }

	/// <summary>Would pin the widget's edges to the object; layout is not simulated.</summary>
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top) { }
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;
	[SerializeField] int mSpacingY = 0;

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}

	public UIFont bitmapFont
	{
		get { return mFont; }
		set { mFont = value; }
	}

	/// <summary>Extra pixels between lines.</summary>
	public int spacingY
	{
		get { return mSpacingY; }
		set { mSpacingY = value; }
	}
}

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UI2DSprite : UIWidget
{
	[SerializeField] Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

/// <summary>One sprite of an atlas (only its name: there is no art).</summary>
[Serializable]
public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	/// <summary>The listed sprite of that name, or null.</summary>
	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (var s in spriteList)
		{
			if (s != null && s.name == name) return s;
		}
		return null;
	}
}

public class UIFont : MonoBehaviour
{
}
