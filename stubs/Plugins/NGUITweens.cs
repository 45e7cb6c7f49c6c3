// Stand-in for NGUI's tweens: UITweener with TweenAlpha, TweenPosition, TweenScale and TweenColor.
// An enabled tween waits its delay, then moves its factor over duration seconds of simulated time
// (Time.deltaTime each Update) and applies the value; at the end it stops and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mDirection = 1f;
	bool mStarted = false;
	bool mFinished = false;
	float mStartTime = 0f;

	void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) return;

		mFactor += duration > 0f ? mDirection * Time.deltaTime / duration : mDirection;
		bool end = (mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f);
		mFactor = Mathf.Clamp01(mFactor);
		Sample(mFactor);
		if (!end) return;

		// 止めてから終了コールバック（コールバックの中で再生し直せる）
		mFinished = true;
		enabled = false;
		UITweener before = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = before; }
	}

	void Sample(float factor)
	{
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float factor);

	public void Play(bool forward = true)
	{
		mDirection = forward ? 1f : -1f;
		// 途中でなければディレイから数え直す
		if (!enabled || mFinished) mStarted = false;
		mFinished = false;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	/// <summary>Back to the start of the current direction, value applied; the delay counts again.</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFinished = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	/// <summary>Replaces the finish callbacks with this one.</summary>
	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// ウィジェットのアルファ、なければスプライトレンダラーの色のアルファ
	protected override void OnUpdate(float factor)
	{
		float a = from + (to - from) * factor;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.alpha = a; return; }
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null) { Color c = sr.color; c.a = a; sr.color = c; }
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	// ウィジェットの色、なければスプライトレンダラーの色
	protected override void OnUpdate(float factor)
	{
		Color c = new Color(
			from.r + (to.r - from.r) * factor,
			from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor,
			from.a + (to.a - from.a) * factor);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) { w.color = c; return; }
		SpriteRenderer sr = GetComponent<SpriteRenderer>();
		if (sr != null) sr.color = c;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from + (to - from) * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Transform cachedTransform { get { return transform; } }

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from + (to - from) * factor;
	}
}
