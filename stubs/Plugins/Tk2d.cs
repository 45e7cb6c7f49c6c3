// Stand-in for 2D Toolkit: tk2dBaseSprite (its Anchor points), tk2dSprite (the current sprite
// definition's name) and tk2dCameraAnchor (places its transform at a point of the camera's view
// plus a pixel offset).
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	/// <summary>Name of the sprite shown (there is no sprite collection).</summary>
	public string spriteName;

	public tk2dSpriteDefinition GetCurrentSpriteDef()
	{
		return new tk2dSpriteDefinition { name = spriteName };
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dCameraAnchor : MonoBehaviour
{
	[SerializeField] Camera anchorCamera;
	[SerializeField] tk2dBaseSprite.Anchor anchorPoint = tk2dBaseSprite.Anchor.UpperLeft;
	[SerializeField] Vector2 anchorOffsetPixels = Vector2.zero;

	/// <summary>Camera whose view the point is taken from (Camera.main when none).</summary>
	public Camera AnchorCamera
	{
		get { return anchorCamera; }
		set { anchorCamera = value; }
	}

	public tk2dBaseSprite.Anchor AnchorPoint
	{
		get { return anchorPoint; }
		set { anchorPoint = value; }
	}

	public Vector2 AnchorOffsetPixels
	{
		get { return anchorOffsetPixels; }
		set { anchorOffsetPixels = value; }
	}

	void Update()
	{
		UpdateTransform();
	}

	public void ForceUpdateTransform()
	{
		UpdateTransform();
	}

	void UpdateTransform()
	{
		Camera cam = anchorCamera != null ? anchorCamera : Camera.main;
		if (cam == null) return;

		float x = 0f, y = 0f;
		switch (anchorPoint)
		{
			case tk2dBaseSprite.Anchor.LowerLeft: x = 0f; y = 0f; break;
			case tk2dBaseSprite.Anchor.LowerCenter: x = 0.5f; y = 0f; break;
			case tk2dBaseSprite.Anchor.LowerRight: x = 1f; y = 0f; break;
			case tk2dBaseSprite.Anchor.MiddleLeft: x = 0f; y = 0.5f; break;
			case tk2dBaseSprite.Anchor.MiddleCenter: x = 0.5f; y = 0.5f; break;
			case tk2dBaseSprite.Anchor.MiddleRight: x = 1f; y = 0.5f; break;
			case tk2dBaseSprite.Anchor.UpperLeft: x = 0f; y = 1f; break;
			case tk2dBaseSprite.Anchor.UpperCenter: x = 0.5f; y = 1f; break;
			case tk2dBaseSprite.Anchor.UpperRight: x = 1f; y = 1f; break;
		}

		Vector3 pos = transform.position;
		Vector3 z = cam.WorldToScreenPoint(pos);
		Vector3 screen = new Vector3(x * Screen.width + anchorOffsetPixels.x, y * Screen.height + anchorOffsetPixels.y, z.z);
		Vector3 world = cam.ScreenToWorldPoint(screen);
		transform.position = new Vector3(world.x, world.y, pos.z);
	}
}
