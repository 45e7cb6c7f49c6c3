/*
 * Marks a stage object that requires a 2D box collider and runs its stored callback lists when the
 * virtual ButtonDown, ButtonUp, ButtonMove and ButtonMoved methods are called. Subclasses can
 * override those methods to change what happens.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(BoxCollider2D))]
public class StageObjEvent : MonoBehaviour
{
	private GameObject cachegameobj;

	private Transform cachetransform;

	private ButtonTweenScale tweenscale;

	[HideInInspector]
	public List<EventDelegate> downevent = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> upevent = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> moveevent = new List<EventDelegate>();

	[HideInInspector]
	public List<EventDelegate> movedevent = new List<EventDelegate>();

	[HideInInspector]
	public bool check = false;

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

	private void Awake()
	{
	}

	/// <summary>
	/// Called by StageEventGroup.Init when the object is collected; it moves the object onto the
	/// StageObj layer.
	/// </summary>
	public void Init()
	{
		CacheGameObject.layer = LayerMask.NameToLayer("StageObj");
	}

	public virtual void ButtonDown()
	{
		// Runs the delegates held in the down list.
		EventDelegate.Execute(downevent);
	}

	public virtual void ButtonUp()
	{
		EventDelegate.Execute(upevent);
	}

	public virtual void ButtonMove()
	{
		EventDelegate.Execute(moveevent);
	}

	public virtual void ButtonMoved()
	{
		EventDelegate.Execute(movedevent);
	}
}
