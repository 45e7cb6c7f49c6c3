/*
 * Covers the pendant path toward the true ending. The restaurant event trades the bag for the
 * first pendant and sets ペンダントゲット, which switches OnStageMoveed from the bad-end trigger to shard
 * hints. Each call to OnPendantShard counts a shard, gives a numbered shard item, and plays a
 * matching flashback. The third call sets ペンダント完成 and turns the pieces into the finished pendant.
 * After that, reaching the 8F door starts TrueEndStart.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager10 : BaseGameManager
{
  public override void UpRestaurantDoll()
  {
    // The flag is set before the event starts, so the restaurant event plays only once.
    if (!Session.GetBoolean("レストラン調べた", false))
    {
      Session.SetBoolean("レストラン調べた", true);
      AudioController.Play("タップ");
      GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
      StartCoroutine(IRestaurantEvent());
    }
  }
  IEnumerator IRestaurantEvent()
  {
    List<TextData.Data.Content.Line> data = GetCommonText.GetText(2, "レストランに行く");
    data[2].LinestartAction = () =>
    {
      pendants.ForEach(x => x.SetActive(false));
      GetUpScreen.OnUpScreenName("Pendant");
    };
    data[3].LinestartAction = () =>
    {
      GetUpScreen.UpScreenObjClose();
    };
    yield return StartCoroutine(GetTrueEndTextSend(data));
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    yield return StartCoroutine(GetTrueEndTextSend("ペンダントの欠片探し", 0.035f));
    // The bag is used up here and replaced by the first pendant.
    GetItem.ItemUsed("アイテム(袋)");
    GetItem.OnItemGetTwoStringToSound("アイテム(ペンダント1)", "Pendant", false);
    itembox.collider2D.enabled = true;
    // Set last, so the bad-end trigger stays live until the whole event has run.
    Session.SetBoolean("ペンダントゲット", true);
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
  }
  public override void UpRefrigeratorOpen()
  {
    // The special refrigerator reaction only happens before the shard is taken and only from the
    // 502 entrance. Every other case falls back to the base refrigerator.
    if (!Session.GetBoolean("冷蔵庫の中", false) && GetStageGroup.Location.Contains("502号室 出入口"))
    {
      AudioController.Play("タップ");
      StopSendMethod("共通冷蔵庫アップ");
      upobj.resonance.SetActive(true);
      StartCoroutine(GetCommonTextSend("何かある", 0.035f));
    }
    else
    {
      base.UpRefrigeratorOpen();
    }
  }
  /// <summary>
  /// A non-null argument is the hint object at a shard spot, and it is hidden. Null means the
  /// refrigerator shard, which sets 冷蔵庫の中 and hides the cached resonance object instead.
  /// </summary>
  public void OnPendantShard(GameObject resonance)
  {
    if (resonance != null)
    {
      resonance.SetActive(false);
    }
    else
    {
      Session.SetBoolean("冷蔵庫の中", true);
      upobj.resonance.SetActive(false);
    }
    GetItem.ResonanceLight.Stop();
    getcount++;
    GetUpScreen.OnUpScreenName("PendantShard");
    // The "d2" format pads the count, so the first shard becomes アイテム(四葉のクローバー)01. PendantShard3
    // uses these same names when it consumes 01 to 03.
    string itemname = "アイテム(四葉のクローバー)" + getcount.ToString("d2");
    GetItem.OnItemGetTwoString(itemname, "PendantShard");
    // Only counts 1 to 3 play a scene. A fourth call would still give an item but would show
    // nothing.
    if (getcount == 1)
    {
      StartCoroutine(PendantShard1());
    }
    else if (getcount == 2)
    {
      StartCoroutine(PendantShard2());
    }
    else if (getcount == 3)
    {
      StartCoroutine(PendantShard3());
    }
  }

  IEnumerator PendantShard1()
  {
    yield return StartCoroutine(GetTrueEndTextSend("ペンダントの欠片ゲット", 0.035f));
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    GetStageGroup.IsObjColl = true;
    yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
    {
      bgeffect.IsNoise = false;
      GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
      MyExtention.SetColor(filter, 1f);
      IsBlackFilter = true;
      // Extra line spacing is used for the centred monologue, and the second fade resets it to 0.
      centerlabel.spacingY = 30;
      MyExtention.SetLabel(centerlabel, true, "火事で家族が亡くなったなんて嘘よ！！\n嘘よ…！\nお母さん、お父さん…\nおばあちゃん…ゆめ…\n私を一人にしないで…");
    }, Color.black, 0));
    // The text stays on a black screen for 2.5 seconds before the fade back to the noisy stage.
    yield return new WaitForSeconds(2.5f);
    yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
    {
      bgeffect.IsNoise = true;
      MyExtention.SetColor(filter, 0.627451f);
      IsBlackFilter = false;
      centerlabel.spacingY = 0;
      MyExtention.SetLabel(centerlabel, false);
    }, Color.black, 0));
    yield return StartCoroutine(GetTrueEndTextSend("ペンダントの欠片1", 0.035f));
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
  }
  IEnumerator PendantShard2()
  {
    yield return StartCoroutine(GetTrueEndTextSend("ペンダントの欠片ゲット", 0.035f));
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    GetStageGroup.IsObjColl = true;
    yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
    {
      bgeffect.IsNoise = false;
      GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
      MyExtention.SetColor(filter, 1f);
      IsBlackFilter = true;
      centerlabel.spacingY = 30;
      MyExtention.SetLabel(centerlabel, true, "寂しいよ…寒いよ…\n私はいつもひとりぼっち…\n嫌だ一人は嫌だよ…");
    }, Color.black, 0));
    yield return new WaitForSeconds(2.5f);
    yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
    {
      bgeffect.IsNoise = true;
      MyExtention.SetColor(filter, 0.627451f);
      IsBlackFilter = false;
      centerlabel.spacingY = 0;
      MyExtention.SetLabel(centerlabel, false);
    }, Color.black, 0));
    yield return StartCoroutine(GetTrueEndTextSend("ペンダントの欠片2", 0.035f));
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
  }
  IEnumerator PendantShard3()
  {
    // The completion flag is set before any text, so the true-end trigger in OnStageMoveed is
    // armed from the start of this scene.
    Session.SetBoolean("ペンダント完成", true);
    yield return StartCoroutine(GetTrueEndTextSend("ペンダントの欠片ゲット", 0.035f));
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    GetStageGroup.IsObjColl = true;
    yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
    {
      bgeffect.IsNoise = false;
      GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
      MyExtention.SetColor(filter, 1f);
      IsBlackFilter = true;
      centerlabel.spacingY = 40;
      MyExtention.SetLabel(centerlabel, true, "ここから落ちれば\nきっと家族に会える\n待ってて…\n私も今から\nそっちに逝くね…");
    }, Color.black, 0));
    yield return new WaitForSeconds(2.5f);
    yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
    {
      bgeffect.IsNoise = true;
      MyExtention.SetColor(filter, 0.627451f);
      IsBlackFilter = false;
      centerlabel.spacingY = 0;
      MyExtention.SetLabel(centerlabel, false);
    }, Color.black, 0));
    // Uses up the first pendant and all three shards, then swaps the close-up pendant object and
    // gives the finished pendant.
    GetItem.ItemUsed("アイテム(ペンダント1)", "アイテム(四葉のクローバー)01", "アイテム(四葉のクローバー)02", "アイテム(四葉のクローバー)03");
    ActiveChange(upobj.pendants[0], upobj.pendants[1]);
    GetItem.OnItemGetTwoStringToSound("アイテム(ペンダント2)", "Pendant", false);
    yield return StartCoroutine(GetTrueEndTextSend("ペンダントの欠片3", 0.035f));
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
  }
}
