/*
 * Plays the true ending, which OnStageMoveed starts once ペンダント完成 is set and the player reaches the
 * 8F door. It logs the clear, moves to the rooftop, and runs text in which two lines trigger
 * character-clear events. It then fades through white into a waking scene in a room and ends by
 * logging ending 2 and showing the result buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager10 : BaseGameManager
{
  IEnumerator TrueEndStart()
  {
    PririVan.PostData clearstage = new PririVan.PostData("clearstage", SceneManager.NowSceneID + 1);
    // The log is sent without waiting, the same way as in BadEndStart.
    StartCoroutine(PririVan.DataTransmission.LogToServer(false, clearstage));
    yield return StartCoroutine(GetTrueEndTextSend("屋上イベント1", 0.035f));
    yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
    {
      bgeffect.IsNoise = false;
      IsBlackFilter = true;
      GetStageGroup.SetLocation("屋上");
      GetStageGroup.ActiveStage("屋上 外");
    }, Color.black, 0));
    yield return StartCoroutine(GetTrueEndTextSend("屋上イベント2", 0.035f));
    yield return StartCoroutine(GetTrueEndTextSend("人形光る", 0.035f));
    // A quick white flash with no action, used only for its visual effect.
    yield return StartCoroutine(GetFade.TransFade(0.25f, null, Color.white, 0));
    yield return StartCoroutine(GetTrueEndTextSend("さゆり登場", 0.035f));
    trueobj.ghostsoul.SetActive(true);
    List<TextData.Data.Content.Line> data = GetCommonText.GetText("光の玉が飛んでいく");
    data[9].ClickEvent = IChrisSayuriEvent;
    data[13].ClickEvent = IYumeAkiEvent;
    yield return StartCoroutine(GetTrueEndTextSend(data));

    yield return new WaitForSeconds(0.5f);
    yield return StartCoroutine(stagefade.ITransAction(() =>
    {
      AudioController.PlayMusic("ハッピーBGM");
      trueobj.misora.SetActive(true);
    }, Color.black, 0.25f));
    yield return StartCoroutine(GetTrueEndTextSend("最後", 0.035f));
    ActiveChange(trueobj.misora_faces[0], trueobj.misora_faces[1]);
    yield return new WaitForSeconds(2);

    // Hides the banner that IFade showed, before the final white fades.
    if (Singleton<AdManager>.Instance != null)
    {
      Singleton<AdManager>.Instance.BannerHide();
    }
    yield return StartCoroutine(GetFade.TransFade(2, () =>
    {
      // Setting the colour to white first turns the usually black overlay into a white one for the
      // goodbye text.
      filter.color = Color.white;
      MyExtention.SetColor(filter, 1f);
      IsBlackFilter = true;
      trueobj.ghostsoul.SetActive(false);
      trueobj.misora.SetActive(false);
      MyExtention.SetLabel(centerlabel, true, "さようなら…", Color.gray);
    }, Color.white, 0));
    yield return new WaitForSeconds(1);
    // Restores the normal 0.627451 tint and loads the event room while the screen is white.
    yield return StartCoroutine(GetFade.TransFade(2, () =>
    {
      MyExtention.SetLabel(centerlabel, false);
      MyExtention.SetColor(filter, 0.627451f);
      IsBlackFilter = false;
      GetStageGroup.SetLocation("502 イベント用");
      GetStageGroup.ActiveStage("502号室 部屋 イベント用");
    }, Color.white, 1));
    yield return StartCoroutine(GetTrueEndTextSend("目が覚める", 0.035f));
    AudioController.Play("アラーム");
    yield return StartCoroutine(GetTrueEndTextSend("ハッピーエンド", 0.035f));
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    AudioController.StopMusic(1f);
    yield return StartCoroutine(ITrueResult());
  }
  IEnumerator IChrisSayuriEvent()
  {
    // Turns off the name plate for this character and shows its clear object, one of two
    // chara_clears entries.
    GetTextWindow.PlateOff(0, "クリス");
    trueobj.chara_clears[0].SetActive(true);
    yield return new WaitForSeconds(1.5f);
  }
  IEnumerator IYumeAkiEvent()
  {
    GetTextWindow.PlateOff(0, "ゆめ");
    trueobj.chara_clears[1].SetActive(true);
    yield return new WaitForSeconds(1.5f);
  }

  IEnumerator ITrueResult()
  {
    // Logs ending value 2, which separates it from the bad ending's 1.
    PririVan.PostData ending = new PririVan.PostData("ending", 2);
    StartCoroutine(PririVan.DataTransmission.LogToServer(false, ending));
    yield return StartCoroutine(GetFade.TransFade(1, () =>
    {
      trueobj.result.SetActive(true);
    }, Color.white, 1));
    trueobj.buttons.PlayForward();
  }
}
