/*
 * Holds one stage view's location and tag and gathers the StageObjEvent components under it,
 * initializing each one, so StageGroup can find and switch these views. Awake also resets the
 * camera anchors on its direct children.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class StageEventGroup : MonoBehaviour
{
	[SerializeField]
	private string _location;

	[SerializeField]
	private string _tag;

	[SerializeField]
	[HideInInspector]
	private List<StageObjEvent> list = new List<StageObjEvent>();

	[SerializeField]
	private Transform background;

	private GameObject cachegameobj;

	private Transform cachetransform;

	[HideInInspector]
	public bool check = false;

	public string Location
	{
		get
		{
			return _location;
		}
	}

	public string Tag
	{
		get
		{
			return _tag;
		}
	}

	public List<StageObjEvent> EventList
	{
		get
		{
			return list;
		}
	}

	/// <summary>
	/// Looked up once and then reused; CacheTransform works the same way.
	/// </summary>
	public GameObject CacheGameObject
	{
		get
		{
			if (cachegameobj == null)
			{
				cachegameobj = base.gameObject;
			}
			return cachegameobj;
		}
	}

	public Transform CacheTransform
	{
		get
		{
			if (cachetransform == null)
			{
				cachetransform = base.transform;
			}
			return cachetransform;
		}
	}

	public string ObjName
	{
		get
		{
			return CacheGameObject.name;
		}
	}

	public Transform BackGround
	{
		get
		{
			return background;
		}
	}

	/// <summary>
	/// Editor helper run from the context menu: when no background is assigned, it takes the first
	/// child, in name order, that is tagged BackGround.
	/// </summary>
	[ContextMenu("BackGroundInit")]
	private void BackGroundInit()
	{
		if (background == null)
		{
			foreach (Transform child in from t in CacheTransform.Cast<Transform>()
				orderby t.name
				select t)
			{
				if (child.tag == "BackGround")
				{
					background = child;
					break;
				}
			}
		}
	}

	private void Awake()
	{
		AnchorInit();
	}

	/// <summary>
	/// Walks children, grandchildren and great-grandchildren, each level sorted by name, so deeper
	/// objects are not collected and list order follows the names.
	/// </summary>
	public void Init()
	{
		list.Clear();
		foreach (Transform child in from t in base.transform.Cast<Transform>()
			orderby t.name
			select t)
		{
			AddList(child);
			foreach (Transform grandchild in from t in child.Cast<Transform>()
				orderby t.name
				select t)
			{
				AddList(grandchild);
				foreach (Transform greatgrandchild in from t in grandchild.Cast<Transform>()
					orderby t.name
					select t)
				{
					AddList(greatgrandchild);
				}
			}
		}
	}

	/// <summary>
	/// Only direct children are checked; each anchor is pinned to the main camera's center with no
	/// pixel offset and updated at once.
	/// </summary>
	public void AnchorInit()
	{
		foreach (Transform child in from t in CacheTransform.Cast<Transform>()
			orderby t.name
			select t)
		{
			tk2dCameraAnchor anchor = child.GetComponent<tk2dCameraAnchor>();
			if (anchor != null)
			{
				anchor.AnchorCamera = Camera.main;
				anchor.AnchorOffsetPixels = Vector2.zero;
				anchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
				anchor.ForceUpdateTransform();
			}
		}
	}

	private void AddList(Transform obj)
	{
		StageObjEvent objevent = obj.GetComponent<StageObjEvent>();
		// Components already in the list are skipped, so Init runs once per component per
		// collection.
		if (objevent != null && !list.Contains(objevent))
		{
			objevent.Init();
			list.Add(objevent);
		}
	}
}
