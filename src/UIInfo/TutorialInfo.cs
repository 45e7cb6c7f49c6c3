/*
 * Drives a two-page tutorial and a separate doll dialog. Awake adds slide and fade tweens to every
 * page. Next and Prev play the page-0 slide-out, the page-0 fade-out and the page-1 fade-in
 * forward or in reverse. When page 0's fade finishes, TutorialTweenFinish flips isnext and swaps
 * the Next and Prev buttons. ICloseActive then shows the close button after half a second. Closing
 * fades page 1 back out, and when that fade finishes TutorialCloseFinish hides the pages and tells
 * the game manager. The doll dialog uses DollFinish: its first call only reveals the close button,
 * and the next call ends the dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UIInfo;

namespace UIInfo
{
  //チュートリアル専用スクリプト
  public class TutorialInfo : MonoBehaviour {

    //チュートリアル用オブジェクト
    [SerializeField]
    GameObject pageobj;
    //タイトル戻る確認用オブジェクト
    [SerializeField]
    TweenAlpha dollobj;

    //ボタン
    [SerializeField]
    GameObject next_button;

    [SerializeField]
    GameObject prev_button;

    [SerializeField]
    GameObject close_button;

    /// <summary>
    /// isnext is true while the second page is showing; each finished page-0 fade flips it.
    /// istutorialfinish lets TutorialCloseFinish tell a close apart from a plain Prev.
    /// </summary>
    bool isnext;
    bool istutorialfinish;
    bool isdoolfinish;
    IEnumerator closeactive;

    [SerializeField]
    List<GameObject> pagelist = new List<GameObject>();
    List<TweenObj> tweenobj = new List<TweenObj>();

    public bool IsPageActive
    {
      get{return pageobj.activeSelf;}
      // Showing hides the ad icon, but hiding does not show it again.
      set{
      
        if (value && Singleton<AdManager>.Instance != null) {
          Singleton<AdManager>.Instance.IconHide();
        }

        pageobj.SetActive(value);
      }
    }
    public bool IsDollActive
    {
      get{return dollobj.gameObject.activeSelf;}
      set{

        if (value && Singleton<AdManager>.Instance != null) {
          Singleton<AdManager>.Instance.IconHide();
        }

        dollobj.gameObject.SetActive(value);

        if (value) {
          dollobj.PlayForward();
        }
      }
    }

    public struct TweenObj{
      public TweenPosition pos;
      public TweenAlpha alpha;

      public TweenObj(TweenPosition _pos, TweenAlpha _alpha){
        pos = _pos;
        alpha = _alpha;
      }
    }

    void Awake()
    {
      // Each page slides left by the screen width plus 100 pixels over 0.25 s and fades from 0 to
      // 1; both tweens start disabled until played.
      for (int i = 0; i < pagelist.Count; ++i) {
        TweenPosition pos = pagelist[i].AddComponent<TweenPosition>();
        TweenAlpha alpha  = pagelist[i].AddComponent<TweenAlpha>();
        pos.enabled       = false;
        pos.duration      = 0.25f;
        pos.from          = Vector3.zero;
        pos.to            = Vector3.left * (Screen.width + 100);
        alpha.enabled     = false;
        alpha.duration    = 0.25f;
        alpha.from        = 0f;
        alpha.to          = 1f;
        tweenobj.Add(new TweenObj(pos, alpha));
      }

      // The first page is reversed to fade out, so going Next crossfades page 0 out while page 1
      // fades in.
      tweenobj[0].alpha.from = 1f;
      tweenobj[0].alpha.to = 0f;

      // Indexes 0 and 1 need at least two entries in pagelist; with fewer, Awake throws.
      tweenobj[0].alpha.SetOnFinished(TutorialTweenFinish);
      tweenobj[1].alpha.SetOnFinished(TutorialCloseFinish);
    }

    public void OnNext(){

      AudioController.Play("タップ");

      // The buttons are hidden during the 0.25 s tween so they can't be pressed twice;
      // TutorialTweenFinish shows the right ones again.
      next_button.SetActive(false);
      close_button.SetActive(false);

      tweenobj[0].pos.PlayForward();
      tweenobj[0].alpha.PlayForward();
      tweenobj[1].alpha.PlayForward();
    }

    public void OnPrev(){

      AudioController.Play("タップ");

      StopCoroutine(closeactive);

      prev_button.SetActive(false);
      close_button.SetActive(false);

      // The reverse fade of page 1 also reaches TutorialCloseFinish, but it does nothing because
      // istutorialfinish is still false.
      tweenobj[0].pos.PlayReverse();
      tweenobj[0].alpha.PlayReverse();
      tweenobj[1].alpha.PlayReverse();
    }

    public void OnClose(){

      AudioController.Play("閉じる");

      close_button.SetActive(false);
      
      if (IsPageActive) {

        if (Singleton<UIManager>.Instance != null) {
          Singleton<UIManager>.Instance.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
        }
        
        prev_button.SetActive(false);
        isnext = false;
        // This flag makes the next finished page-1 fade hide the tutorial and report to the
        // manager instead of being ignored.
        istutorialfinish = true;
        tweenobj[1].alpha.PlayReverse();
      }
      else if(IsDollActive){
        dollobj.PlayReverse();
      }
    }

    void TutorialTweenFinish()
    {
      isnext = !isnext;
      ButtonsActive(isnext);
    }

    void TutorialCloseFinish()
    {
      if (istutorialfinish) {
        IsPageActive = false;
        if (Singleton<BaseGameManager>.Instance != null) {
          Singleton<BaseGameManager>.Instance.TutorialFinish();
        }
      }
    }

    void ButtonsActive(bool isactive)
    {
      next_button.SetActive(!isactive);
      prev_button.SetActive(isactive);

      if (isactive) {
        StartCoroutine(closeactive = ICloseActive());
      }
    }

    IEnumerator ICloseActive()
    {
      // After the wait, on the tutorial the close button appears only if Prev is still visible,
      // meaning page 2; on the doll dialog it always appears.
      yield return new WaitForSeconds(0.5f);
      if (IsPageActive) {
        if (prev_button.activeSelf) {
          close_button.SetActive(true);
        }
        else{
          close_button.SetActive(false);
        }
      }
      else if (IsDollActive) {
        close_button.SetActive(true);
      }
    }

    public void DollFinish()
    {
      // The first call starts the delayed close-button reveal. Every later call reports to the
      // manager and hides the doll, because the flag stays true once set.
      if (isdoolfinish) {
        if (Singleton<BaseGameManager>.Instance != null) {
          Singleton<BaseGameManager>.Instance.DollTutorialFinish();
        }
        IsDollActive = false;
      }
      else {
        StartCoroutine(ICloseActive());
      }
      isdoolfinish = true;
    }
  }
}
