// Stand-in for NGUI's controls: UIEventTrigger and UIButton (answering NGUI's messages OnPress,
// OnClick, OnDrag, OnDragEnd that a tap sends), UIInput (its text shown on its label), UIPopupList
// (a tap picks the next item) and UIAnchor.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onDrag = new List<EventDelegate>();
	public List<EventDelegate> onDragEnd = new List<EventDelegate>();

	// 無効なトリガーや当たりの切れたオブジェクトは反応しない
	bool isColliderEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider2D c = GetComponent<Collider2D>();
			return c == null || c.enabled;
		}
	}

	void OnPress(bool pressed)
	{
		if (!isColliderEnabled) return;
		EventDelegate.Execute(pressed ? onPress : onRelease);
	}

	void OnClick()
	{
		if (!isColliderEnabled) return;
		EventDelegate.Execute(onClick);
	}

	void OnDrag(Vector2 delta)
	{
		if (!isColliderEnabled) return;
		EventDelegate.Execute(onDrag);
	}

	void OnDragEnd()
	{
		if (!isColliderEnabled) return;
		EventDelegate.Execute(onDragEnd);
	}
}

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (!enabled) return;
		Collider2D c = GetComponent<Collider2D>();
		if (c != null && !c.enabled) return;
		EventDelegate.Execute(onClick);
	}
}

public class UIInput : MonoBehaviour
{
	/// <summary>Label that shows the text (optional).</summary>
	public UILabel label;
	[SerializeField] string mValue = "";

	/// <summary>The typed text; setting it shows it on label.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			if (label != null) label.text = value;
		}
	}
}

public class UIPopupList : MonoBehaviour
{
	/// <summary>The list whose onChange is running.</summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	/// <summary>Label that shows the chosen item (optional).</summary>
	public UILabel textLabel;
	[SerializeField] string mSelectedItem;

	/// <summary>The chosen item; choosing another one shows it on textLabel and runs onChange.</summary>
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value) return;
			mSelectedItem = value;
			if (textLabel != null) textLabel.text = value;
			UIPopupList before = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = before; }
		}
	}

	// 開いて選ぶ代わりに、タップで次の項目を選ぶ（最後の次は最初）
	void OnClick()
	{
		if (!enabled || items.Count == 0) return;
		int i = items.IndexOf(mSelectedItem);
		value = items[(i + 1) % items.Count];
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	/// <summary>Camera the screen side is taken from (Camera.main when none).</summary>
	public Camera uiCamera;
	public Side side = Side.Center;
	public Vector2 pixelOffset = Vector2.zero;
	public bool runOnlyOnce = false;

	void Update()
	{
		AnchorUpdate();
	}

	/// <summary>Places the transform on the screen side plus pixelOffset; with runOnlyOnce it then stops.</summary>
	public void AnchorUpdate()
	{
		Camera cam = uiCamera != null ? uiCamera : Camera.main;
		if (cam != null)
		{
			float x = 0.5f, y = 0.5f;
			if (side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft) x = 0f;
			if (side == Side.BottomRight || side == Side.Right || side == Side.TopRight) x = 1f;
			if (side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight) y = 0f;
			if (side == Side.TopLeft || side == Side.Top || side == Side.TopRight) y = 1f;

			Vector3 pos = transform.position;
			Vector3 z = cam.WorldToScreenPoint(pos);
			Vector3 screen = new Vector3(x * Screen.width + pixelOffset.x, y * Screen.height + pixelOffset.y, z.z);
			Vector3 world = cam.ScreenToWorldPoint(screen);
			transform.position = new Vector3(world.x, world.y, pos.z);
		}
		if (runOnlyOnce) enabled = false;
	}
}
