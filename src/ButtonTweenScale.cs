/*
 * Gives a button a short press bounce. StarUp scales the button from its initial scale to the
 * pressed scale over half the interval and back over the other half. Calls made while a bounce is
 * running are ignored.
 */
using System.Collections;
using UnityEngine;

public class ButtonTweenScale : BaseObject
{
	private bool isinit = false;
	private bool tweenstart = false;
	
	[SerializeField]
	private Vector2 pressed = Vector2.one * 1.03f;
	
	[SerializeField]
	private float interval = 0.1f;
	
	private Vector3 initscale;
	
	protected override void Awake()
	{
		Init();
	}
	
	private void Init()
	{
		if(isinit) {
			return;
		}
		
		// The isinit guard makes base.Awake run once, even when StarUp runs before Awake.
		base.Awake();
		
		initscale = this.LocalScale;
		
		isinit = true;
	}
	
	public void StarUp()
	{
		// The tweenstart flag stays set until the bounce finishes, so extra presses don't start
		// overlapping coroutines.
		if(tweenstart) {
			return;
		}
		
		Init();
		tweenstart = true;
		StartCoroutine(ITween());
	}
	
	private IEnumerator ITween()
	{
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		
		float half = interval / 2;
		while(diff <= half) {
			diff = Time.timeSinceLevelLoad - starttime;
			// Lerp clamps t, so each half ends exactly on its target; with interval 0.1 each half
			// lasts 0.05 s.
			this.LocalScale = Vector2.Lerp(initscale, pressed, diff / half);
			yield return null;
		}
		
		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		
		while(diff <= half) {
			diff = Time.timeSinceLevelLoad - starttime;
			this.LocalScale = Vector2.Lerp(pressed, initscale, diff / half);
			yield return null;
		}
		
		tweenstart = false;
	}
}
