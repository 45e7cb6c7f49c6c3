/*
 * Keeps a serialized list of child transforms, each tagged with a screen anchor point. The Init
 * context-menu command rebuilds the list from the children. Pointinit settles the object's camera
 * anchor and then walks the list by anchor point.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class AdSpriteBase : MonoBehaviour
{
	public string basetag;

	[SerializeField] List<BaseObj> baseobj_list = new List<BaseObj>();
	public List<BaseObj> BaseObjList
	{
		get{ return baseobj_list; }
	}

	[ContextMenu("Init")]
	void Init()
	{
		// Clearing first means a rerun of Init replaces every entry, including points chosen in
		// the inspector. It adds one fresh entry per child, sorted by name, each set to TOP.
		baseobj_list.Clear();

		foreach ( var child in transform.Cast<Transform>().OrderBy(t => t.name) )
		{
			baseobj_list.Add( new BaseObj( child ) );
		}
	}

	public void Pointinit( Camera adcamera )
	{
		tk2dCameraAnchor t_anchor = gameObject.GetComponent<tk2dCameraAnchor>();
		// The anchor is applied once and then disabled, so the object keeps that position and the
		// anchor stops moving it.
		t_anchor.ForceUpdateTransform();
		t_anchor.enabled = false;

		for( int count=0; count < baseobj_list.Count; count++ )
		{
			/// TopLeft->TopCenter->TopRight
			if( baseobj_list[count].point == Point.TOP_LEFT )
			{
				continue;
			}
			else if( baseobj_list[count].point == Point.TOP )
			{
				continue;
			}
			else if( baseobj_list[count].point == Point.TOP_RIGHT )
			{
				continue;
			}
			/// Left->Center->Right
			else if( baseobj_list[count].point == Point.LEFT )
			{
				continue;
			}
			else if( baseobj_list[count].point == Point.CENTER )
			{
				continue;
			}
			else if( baseobj_list[count].point == Point.RIGHT )
			{
				continue;
			}
			/// BottomLeft->BottomCenter->BottomRight
			else if( baseobj_list[count].point == Point.BOTTOM_LEFT )
			{
				continue;
			}
			else if( baseobj_list[count].point == Point.BOTTOM )
			{
				continue;
			}
			else if( baseobj_list[count].point == Point.BOTTOM_RIGHT )
			{
				continue;
			}
		}
	}

	public enum Point
	{
		/// <summary>
		/// CUSTOM is value 0, so a BaseObj made without its constructor holds CUSTOM, while the
		/// constructor sets TOP.
		/// </summary>
		CUSTOM,
		TOP_LEFT,
		TOP,
		TOP_RIGHT,
		LEFT,
		CENTER,
		RIGHT,
		BOTTOM_LEFT,
		BOTTOM,
		BOTTOM_RIGHT,
	}

	[System.Serializable]
	public struct BaseObj
	{
		public Point point;
		[SerializeField] Transform obj;

		public BaseObj( Transform _obj )
		{
			obj   = _obj;
			point = Point.TOP;
		}

		public Bounds RenderBox
		{
			get{ return obj.renderer.bounds; }
		}
	}
}
