/*
 * Plays an occasional ghost appearance each time the object is enabled. OnEnable skips playback
 * when the game manager exists with IsGhost off, and otherwise plays with 30% chance. Init hides
 * the ghost and randomises delays and durations, and a frame later TweenPosStart shows it and
 * starts the first tween present. The finish methods chain from there: position or scale finishing
 * starts the alpha tween and calls TextShow, and alpha finishing rewinds everything and hides the
 * ghost.
 */
using UnityEngine;

public class RandomGhost : MonoBehaviour
{
	[SerializeField]
	private GameObject obj;
	
	[SerializeField,HideInInspector]
	private Tween tween;
	
	[SerializeField, HideInInspector]
	public GameObject CacheGameObj
	{get; private set;}
	
	private bool isinit = false;
	private bool startup = false;
	
	[System.Serializable]
	private struct Tween
	{
		public TweenPosition pos;
		public TweenScale scale;
		public TweenAlpha alpha;
	}
	
	[ContextMenu("Cache")]
	private void Cache()
	{
		if(CacheGameObj == null)
		{
			// The target object comes from the serialized obj, and the tweens are read from its
			// components.
			CacheGameObj = obj;
		}
		
		if(tween.pos == null) {
			tween.pos = CacheGameObj.GetComponent<TweenPosition>();
		}
		
		if(tween.scale == null) {
			tween.scale = CacheGameObj.GetComponent<TweenScale>();
		}
		
		if(tween.alpha == null) {
			tween.alpha = CacheGameObj.GetComponent<TweenAlpha>();
		}
	}
	
	private void Awake()
	{
		Cache();
		Init();
	}
	
	private void OnEnable()
	{
		// 演出スキップ中は再生しない
		if(Singleton<BaseGameManager>.Instance != null && !Singleton<BaseGameManager>.Instance.IsGhost) {
			return;
		}
		
		// Range(0, 100) on ints yields 0–99, so values 0–29 give 30 hits out of 100.
		if(UnityEngine.Random.Range(0, 100) < 30){		// 30%
			Init();
			CoroutineCommon.CallWaitForOneFrame(TweenPosStart);	// OnEnableの直後TweenPosがVector3.zero 1フレ待つと描画されているときのポジションが入る
		}
	}
	
	private void Init()
	{
		// Awake also runs Init, so the ghost starts hidden.
		CacheGameObj.SetActive(false);
		
		// 出現までのディレイ
		if(tween.pos != null) {
			// For example, a delay of 1.3 s and a duration of 0.2 s: the ghost appears between 0
			// and 2 s after the start and moves quickly.
			tween.pos.delay = UnityEngine.Random.Range(0.0f, 2.0f);
			tween.pos.duration = UnityEngine.Random.Range(0.15f, 0.25f);
		}
		if(tween.scale != null) {
			tween.scale.duration = UnityEngine.Random.Range(0.5f, 0.75f);
		}
		if(tween.alpha != null) {
			tween.alpha.delay = UnityEngine.Random.Range(0.25f, 1.0f);
			tween.alpha.duration = UnityEngine.Random.Range(0.5f, 0.75f);
		}
	}
	
	private void TweenPosStart()
	{
		CacheGameObj.SetActive(true);
		
		if(tween.pos != null) {
			// Only the first tween present is started, in the order position, scale, alpha; the
			// alpha-only path calls TextShow at once because no earlier tween finishes to call it.
			tween.pos.PlayForward();
		} else if(tween.scale != null) {
			tween.scale.PlayForward();
		} else if(tween.alpha != null) {
			TextShow();
			tween.alpha.PlayForward();
		}
	}
	
	public void TweenPosFinish()
	{
		if(tween.alpha != null) {
			tween.alpha.PlayForward();
		}
		
		TextShow();
	}
	
	public void TweenScaleFinish()
	{
		if(tween.alpha != null) {
			tween.alpha.PlayForward();
		}
		
		TextShow();
	}
	
	public void TweenAlphaFinish()
	{
		if(tween.pos != null) {
			tween.pos.ResetToBeginning();
		}
		if(tween.scale != null) {
			tween.scale.ResetToBeginning();
		}
		if(tween.alpha != null) {
			tween.alpha.ResetToBeginning();
		}
		
		CacheGameObj.SetActive(false);
	}
	
	private void TextShow()
	{
		if(Singleton<BaseGameManager>.Instance != null) {
			Singleton<BaseGameManager>.Instance.UpUnderBedGhost();
		}
	}
}
