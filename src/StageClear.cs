/*
 * Drives the stage-clear screen. Awake reads randomized fade durations and an animation switch
 * from PlayerPrefs, hides the panels and builds three alpha tweens. EventStart records the clear,
 * shows the panel and plays the first two tweens. OnClear plays the third tween, whose finish
 * shows the joint panel and an ad rectangle. The session flag set in OnClear and cleared in the
 * finish callbacks stops a second tap from replaying the fade. The remaining handlers play a tap
 * sound, hide the ad rectangle and fade to black into another scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StageClear : Singleton<StageClear>
{
	[System.Serializable]
	public struct ClearObj
	{
		public GameObject obj;
		public GameObject bg;
		public UI2DSprite button;
	}

	[SerializeField]
	private GameObject bgcoll;

	[SerializeField]
	private ClearObj clearobj;

	[SerializeField]
	private GameObject jointobj;

	[SerializeField]
	private UISprite stagenumber;

	private bool clearanima = false;

	private float firstfadetime;

	private float fadetime;

	private List<TweenAlpha> clearfade = new List<TweenAlpha>();

	/// <summary>
	/// Reads and writes the active state of the clear button's GameObject, which is the object
	/// tween 0 fades in.
	/// </summary>
	public bool IsClearButton
	{
		get
		{
			return clearobj.button.cachedGameObject.activeSelf;
		}

		set
		{
			clearobj.button.cachedGameObject.SetActive(value);
		}
	}

	public bool IsActive
	{
		get
		{
			return clearobj.obj.activeSelf;
		}

		set
		{
			clearobj.obj.SetActive(value);
		}
	}

	/// <summary>
	/// Showing the joint panel hides the clear button, and hiding it shows the button again, so
	/// this setter never leaves both visible.
	/// </summary>
	public bool IsJointActive
	{
		get
		{
			return jointobj.activeSelf;
		}

		set
		{
			jointobj.SetActive(value);
			IsClearButton = !value;
		}
	}

	private void Awake()
	{
		// Each setting is stored as "min,max" and a random duration is picked between them; an
		// unparsable half becomes 0, and a value with no comma throws on range[1].
		string[] range = PlayerPrefs.GetString("fadetime", "1,1.5").Split(',');
		float min = 0f;
		float max = 0f;
		float.TryParse(range[0], out min);
		float.TryParse(range[1], out max);
		fadetime = UnityEngine.Random.Range(min, max);
		range = PlayerPrefs.GetString("firstfadetime", "1,1.5").Split(',');
		min = 0f;
		max = 0f;
		float.TryParse(range[0], out min);
		float.TryParse(range[1], out max);
		firstfadetime = UnityEngine.Random.Range(min, max);
		clearanima = (PlayerPrefs.GetString("clearanima", "off") == "on");
		if (IsActive)
		{
			IsActive = false;
		}
		// Turning the joint panel off here also re-enables the clear button through the
		// IsJointActive setter.
		if (IsJointActive)
		{
			IsJointActive = false;
		}
		// Must follow the PlayerPrefs reads, since the tweens copy firstfadetime and fadetime as
		// their durations; with the default "1,1.5" each lies between 1 and 1.5 seconds.
		ClearAnimationInit();
	}

	public void EventStart(Action action = null)
	{
		Singleton<StageGroup>.Instance.IsObjColl = true;
		// The logged stage number is one above the scene ID.
		PririVan.PostData param = new PririVan.PostData("clearstage", SceneManager.NowSceneID + 1);
		StartCoroutine(PririVan.DataTransmission.LogToServer(false, new PririVan.PostData[] { param }));
		AudioController.Play("クリアボタン");
		if (action != null)
		{
			action();
		}
		if (Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.BannerHide(string.Empty);
		}
		// With NowSceneID 0, stageno is 1, the saved flag key is built from 2 and the number
		// sprite from 1.
		int stageno = SceneManager.NowSceneID + 1;
		string key = PublicMethod.StringBuild("ステージ", stageno + 1, "_クリア");
		PlayerPrefs.SetInt(key, 1);
		stagenumber.spriteName = PublicMethod.StringBuild("メニュー", stageno);
		IsActive = true;
		bgcoll.SetActive(true);
		// Only tween 0 (the button) and tween 1 (the background to 0.4) play now; tween 2 waits
		// for OnClear.
		for (int i = 0; i < 2; i++)
		{
			clearfade[i].enabled = true;
			clearfade[i].PlayForward();
		}
	}

	/// <summary>
	/// Tween 0 sits on the button object and tweens 1 and 2 both sit on the background, so their
	/// indexes are fixed by add order and every other method relies on them. All start disabled so
	/// nothing animates before EventStart.
	/// </summary>
	private void ClearAnimationInit()
	{
		clearfade.Add(clearobj.button.cachedGameObject.AddComponent<TweenAlpha>());
		for (int i = 0; i < 2; i++)
		{
			clearfade.Add(clearobj.bg.AddComponent<TweenAlpha>());
		}
		for (int j = 0; j < clearfade.Count; j++)
		{
			clearfade[j].enabled = false;
		}
		clearobj.bg.GetComponent<UI2DSprite>().alpha = 0f;
		clearobj.button.alpha = 0f;
		// The button stays untappable until its fade-in ends, when the tween 0 callback turns its
		// collider back on.
		clearobj.button.collider2D.enabled = false;
		clearfade[0].from = 0f;
		clearfade[0].to = 1f;
		clearfade[0].duration = firstfadetime;
		clearfade[0].SetOnFinished(delegate
		{
			clearobj.button.collider2D.enabled = true;
		});
		clearfade[1].from = 0f;
		clearfade[1].to = 0.4f;
		clearfade[1].duration = firstfadetime;
		// With the setting on, the background stops at 0.4 and the joint panel appears as soon as
		// tween 1 ends; tween 2 gets no from, to or duration here.
		if (clearanima)
		{
			clearfade[1].SetOnFinished(delegate
			{
				IsJointActive = true;
				Session.SetBoolean("クリアボタン", false);
				if (Singleton<AdManager>.Instance != null)
				{
					Singleton<AdManager>.Instance.RectangleShow("クリア時レクタングル");
				}
			});
			return;
		}
		// Starting where tween 1 stopped lets the background fade on from 0.4 to 1 without a jump.
		clearfade[2].from = clearfade[1].to;
		clearfade[2].to = 1f;
		clearfade[2].duration = fadetime;
		clearfade[2].SetOnFinished(delegate
		{
			IsJointActive = true;
			Session.SetBoolean("クリアボタン", false);
			if (Singleton<AdManager>.Instance != null)
			{
				Singleton<AdManager>.Instance.RectangleShow("クリア時レクタングル");
			}
		});
	}

	public void OnStageSelect()
	{
		AudioController.Play("タップ");
		if (Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
		FadeManager.SetColor(Color.black);
		StartCoroutine(Singleton<FadeManager>.Instance.Darkly("StageSelect", 0.25f, null));
	}

	public void OnMoreApp()
	{
		if (Singleton<AdManager>.Instance != null)
		{
			AudioController.Play("タップ");
			Singleton<AdManager>.Instance.MoreAppShow();
		}
	}

	public void OnShare()
	{
	}

	public void OnShareClose()
	{
	}

	public void OnReport()
	{
		AudioController.Play("タップ");
		string address = "bugreport@support.example";
		string subject = PublicMethod.StringBuild("脱出ホテル", "：不具合報告");
		// The subject is URL-escaped before more text is appended, and the result is opened as a
		// mail link.
		subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject), "ver", "102");
		string URL = PublicMethod.StringBuild("mailto:", address, "?subject=", subject);
		Application.OpenURL(URL);
		AdManager.IsExclusion = true;
	}

	public void OnClear()
	{
		AudioController.Play("タップ");
		// The flag blocks repeat taps while tween 2 runs; its finish callback clears it again.
		if (!Session.GetBoolean("クリアボタン", false))
		{
			Session.SetBoolean("クリアボタン", true);
			clearfade[2].enabled = true;
			clearfade[2].PlayForward();
		}
	}

	public void OnHome()
	{
		AudioController.Play("タップ");
		if (Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
		FadeManager.SetColor(Color.black);
		StartCoroutine(Singleton<FadeManager>.Instance.Darkly("Title", 0.25f, null));
	}

	public void OnRetry()
	{
		AudioController.Play("タップ");
		if (Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
		FadeManager.SetColor(Color.black);
		StartCoroutine(Singleton<FadeManager>.Instance.Darkly(SceneManager.NowSceneName, 0.25f, null));
	}

	public void OnNext()
	{
		AudioController.Play("タップ");
		if (Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}
		string scenename = SceneManager.NextSceneName;
		// A next scene name of "None" sends play to the ED scene instead.
		scenename = ((scenename != "None") ? scenename : "ED");
		FadeManager.SetColor(Color.black);
		StartCoroutine(Singleton<FadeManager>.Instance.Darkly(scenename, 0.25f, null));
	}

	public void OnReview()
	{
		Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
	}
}
