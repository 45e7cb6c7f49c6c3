using UnityEngine;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// One location/tag screen and the tappable StageObjEvent objects under it.
/// </summary>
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

	[ContextMenu("BackGroundInit")]
	private void BackGroundInit()
	{
		// Only picks a background if none is set, taking the first child tagged "BackGround" in
		// name order.
		if (background == null)
		{
			foreach (Transform item in from t in CacheTransform.Cast<Transform>()
				orderby t.name
				select t)
			{
				if (item.tag == "BackGround")
				{
					background = item;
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
	/// Collects StageObjEvents up to three levels deep in name order, so the list order is stable
	/// across runs; duplicates are skipped.
	/// </summary>
	public void Init()
	{
		Transform transform = base.transform;
		list.Clear();
		foreach (Transform item in from t in transform.Cast<Transform>()
			orderby t.name
			select t)
		{
			AddList(item);
			foreach (Transform item2 in from t in item.Cast<Transform>()
				orderby t.name
				select t)
			{
				AddList(item2);
				foreach (Transform item3 in from t in item2.Cast<Transform>()
					orderby t.name
					select t)
				{
					AddList(item3);
				}
			}
		}
	}

	public void AnchorInit()
	{
		foreach (Transform item in from t in CacheTransform.Cast<Transform>()
			orderby t.name
			select t)
		{
			tk2dCameraAnchor component = item.GetComponent<tk2dCameraAnchor>();
			if (component != null)
			{
				// Pins each anchored child to the centre of the main camera with no pixel offset.
				component.AnchorCamera = Camera.main;
				component.AnchorOffsetPixels = Vector2.zero;
				component.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
				component.ForceUpdateTransform();
			}
		}
	}

	private void AddList(Transform obj)
	{
		StageObjEvent component = obj.GetComponent<StageObjEvent>();
		if (!(component == null) && !list.Contains(component))
		{
			component.Init();
			list.Add(component);
		}
	}
}
