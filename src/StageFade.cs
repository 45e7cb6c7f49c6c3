/*
 * Fades a full-screen sprite in and out by two routes. FadeinStart and FadeoutStart play
 * TweenAlpha components added in Awake and run a coroutine callback when each finishes. The
 * I-prefixed coroutines instead step the alpha every frame from Time.timeSinceLevelLoad. ITrans
 * and ITransAction fade to opaque over half the time, run the given work, then fade back and hide
 * the sprite.
 */
using UnityEngine;
using System.Collections;

public class StageFade : MonoBehaviour
{
	/// <summary>
	/// Stores the coroutine factories run after each tween finishes; fnish keeps only the latest
	/// pair.
	/// </summary>
	public struct FinishMethod
	{
		public System.Func<IEnumerator> fadein;
		public System.Func<IEnumerator> fadeout;
		
		public FinishMethod(
			System.Func<IEnumerator> _fadein,
			System.Func<IEnumerator> _fadeout) {
			fadein = _fadein;
			fadeout = _fadeout;
		}
	}
	
	private struct TweenObj
	{
		public TweenAlpha fadein;
		public TweenAlpha fadeout;
	}
	
	[SerializeField]
	private SpriteRenderer bgfade = null;
	
	private TweenObj tweenbg;
	
	public bool IsFadeBg
	{
		get { return cache_gameobj.activeSelf; }
		set { cache_gameobj.SetActive(value); }
	}
	
	private GameObject cache_gameobj = null;
	public FinishMethod fnish;
	
	private void Awake()
	{
		cache_gameobj = bgfade.gameObject;
		
		// Both tweens live on the sprite's object and start disabled so neither plays on its own;
		// fade-in goes 0→1 and fade-out goes 1→0.
		tweenbg.fadein = cache_gameobj.AddComponent<TweenAlpha>();
		tweenbg.fadein.enabled = false;
		tweenbg.fadein.from = 0.0f;
		tweenbg.fadein.to = 1.0f;
		
		tweenbg.fadeout = cache_gameobj.AddComponent<TweenAlpha>();
		tweenbg.fadeout.enabled = false;
		tweenbg.fadeout.from = 1.0f;
		tweenbg.fadeout.to = 0.0f;
		
		// The sprite object stays hidden until a fade starts.
		IsFadeBg = false;
	}
	
	// Use this for initialization
	private void Start () {
		
	}
	
	private System.Action fadeinmethod;
	private System.Action fadeoutmethod;
	
	public void FadeinStart(System.Func<IEnumerator> method, Color color, float fadetime)
	{
		tweenbg.fadein.duration = fadetime;
		fnish.fadein = method;
		bgfade.color = color;
		
		// Only fade-in shows the object; FadeoutStart doesn't, so it is visible only after a
		// fade-in left the object active.
		IsFadeBg = true;
		// Each call replaces the finish callback, so it is never queued twice.
		tweenbg.fadein.SetOnFinished(
			new EventDelegate.Callback(()=>{
				StartCoroutine(IFadeinFinish());
			}
		));	// ends the fade event
		
		tweenbg.fadein.PlayForward ();
	}
	
	public void FadeoutStart(System.Func<IEnumerator> method, Color color, float fadetime)
	{
		tweenbg.fadeout.duration = fadetime;
		fnish.fadeout = method;
		bgfade.color = color;
		
		tweenbg.fadeout.SetOnFinished(
			new EventDelegate.Callback(()=>{
				StartCoroutine(IFadeoutFinish());
			}
		));	// ends the fade event
		
		tweenbg.fadeout.PlayForward ();
	}
	
	private IEnumerator IFadeinFinish()
	{
		if(fnish.fadein != null) {
			yield return StartCoroutine(fnish.fadein());
		} else {
			yield return null;
		}
	}
	
	private IEnumerator IFadeoutFinish()
	{
		// After fading out, the sprite is hidden and both tweens are rewound so the next fade-in
		// starts from 0.
		IsFadeBg = false;
		
		tweenbg.fadein.enabled = false;
		tweenbg.fadeout.enabled = false;
		tweenbg.fadein.ResetToBeginning();
		tweenbg.fadeout.ResetToBeginning();
		
		if(fnish.fadeout != null) {
			yield return StartCoroutine(fnish.fadeout());
		} else {
			yield return null;
		}
	}
	
	public IEnumerator IFadeinStart(
		System.Func<IEnumerator> method, Color color, float fadetime)
	{
		// The first pass of the loop overwrites this with the lerped value for zero elapsed time
		// before the first yield.
		bgfade.SetColor(1.0f);
		bgfade.SetActive(true);
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = fadetime;
		
		// The loop runs until the elapsed time exceeds fadetime, and Mathf.Lerp clamps t. With
		// fadetime 1 and a last frame at 1.02 s, t is clamped to 1 and alpha ends at 1.
		while(diff <= interval) {
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1.0f, diff / interval);
			bgfade.SetColor(alpha);
			yield return null;
		}
		
		// The sprite stays opaque and visible while method runs; method is called without a null
		// check.
		yield return StartCoroutine(method());
	}
	
	public IEnumerator IFadeoutStart(System.Func<IEnumerator> method, Color color, float fadetime)
	{
		bgfade.SetColor(1.0f);
		bgfade.SetActive(true);
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = fadetime;
		
		while(diff <= interval) {
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(1.0f, 0, diff / interval);
			bgfade.SetColor(alpha);
			yield return null;
		}
		
		bgfade.SetColor(0.0f);
		bgfade.SetActive(false);
		
		yield return StartCoroutine(method());
	}
	
	public IEnumerator ITransAction(System.Action method, Color color, float fadetime)
	{
		bgfade.SetColor(1.0f);
		bgfade.SetActive(true);
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		// Each half gets fadetime / 2; for example, 1.0 gives 0.5 s to opaque and 0.5 s back.
		float interval = fadetime / 2;
		
		while(diff <= interval) {
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1.0f, diff / interval);
			bgfade.SetColor(alpha);
			yield return null;
		}
		
		// The Action runs synchronously at full opacity; ITrans below waits for a coroutine
		// instead.
		if(method != null) {
			method();
		}
		
		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		
		while(diff <= interval) {
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(1.0f, 0.0f, diff / interval);
			bgfade.SetColor(alpha);
			yield return null;
		}
		
		bgfade.SetColor(0.0f);
		bgfade.SetActive(false);
		
		yield return null;
	}
	
	public IEnumerator ITrans(System.Func<IEnumerator> method, Color color, float fadetime)
	{
		bgfade.SetColor(1.0f);
		bgfade.SetActive(true);
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;
		float interval = fadetime / 2;
		
		while(diff <= interval) {
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(0, 1.0f, diff / interval);
			bgfade.SetColor(alpha);
			yield return null;
		}
		
		if(method != null) {
			yield return StartCoroutine(method());
		}
		
		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		
		while(diff <= interval) {
			diff = Time.timeSinceLevelLoad - starttime;
			float alpha = Mathf.Lerp(1.0f, 0.0f, diff / interval);
			bgfade.SetColor(alpha);
			yield return null;
		}
		
		bgfade.SetColor(0.0f);
		bgfade.SetActive(false);
		
		yield return null;
	}
}
