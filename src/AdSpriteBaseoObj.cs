/*
 * Holds an inspector-set anchor point and a transform, and exposes that transform's renderer
 * bounds.
 */
using UnityEngine;

public class AdSpriteBaseoObj : MonoBehaviour {

	public enum Point
	{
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
	
	[SerializeField] Point point;
	[SerializeField] Transform obj;

	public Bounds RenderBox
	{
		get{ return obj.renderer.bounds; }
	}

	void Start ()
	{
	}
}
