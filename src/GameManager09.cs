/*
 * Runs one stage: setup places the player on 6F, gives the bag item, enables the elevator buttons
 * and caches the bag lock objects and the three panel labels. After the fade, an opening text
 * sequence shows and hides a photo on given lines. Picking up the diary or memo sets session
 * flags, and the memo text depends on whether the diary was taken. Tapping a panel cycles its
 * character, and once either flag is set, a match against the answer opens the bag and starts the
 * clear sequence. Init must run before any panel tap, since it fills the label and count lists
 * that Check indexes in parallel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static TextData;
using UnityEngine;

public class GameManager09 : BaseGameManager 
{
    #region Parameter
    [Serializable]
    public struct Obj
    {
        public GameObject photo;
        public GameObject diary;
        public GameObject memo;
        public List<GameObject> bag;
    }
    [SerializeField] private Obj obj;

    /// <summary>
    /// Scene objects found at runtime in Init; the field is private without SerializeField, so
    /// nothing is kept from the inspector.
    /// </summary>
    [Serializable]
    private struct UpObj
    {
        public GameObject bag_open;
        public GameObject baglock_open;
        public List<UILabel> panellabels;
    }
    private UpObj upobj;

    /// <summary>
    /// Cycle order for each panel: indices 0 to 6, wrapping from the last back to the first.
    /// </summary>
    private string[] panellist = {"オ", "カ", "ク", "ネ", "ミ", "メ", "ラ"} ;

    /// <summary>
    /// One tap position per panel, each starting at 0, so the first tap shows index 1.
    /// </summary>
    private List<int> tapcount = new List<int>();
    /// <summary>
    /// Its length (3) sets how many panels Init caches. From a count of 0 the answer needs 1 tap on
    /// panel 1, 5 on panel 2 and 6 on panel 3.
    /// </summary>
    private string[] answer_list = { "カ", "メ", "ラ" };
    # endregion

    #region Fieldmethod
    [ContextMenu("Cache")]
    private void Cache()
    {
        base.Cache();
    }

    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("6F");
        GetStageGroup.ActiveStage("6F 廊下");

        GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);
        GetUpScreen.ElevatorButtonActive("1F", "2F", "3F", "4F", "5F", "6F", "7F");

        upobj.bag_open = UpScreenGroup.GetUpObject("DressBagOpen");
        upobj.baglock_open = UpScreenGroup.GetUpObject("KeyOpen");
        upobj.panellabels = new List<UILabel>();
        // Panels are looked up as Panel1, Panel2 and Panel3, so panellabels[i] and tapcount[i]
        // both belong to Panel(i+1).
        for (int i = 1; i <= answer_list.Length; i++)
        {
            string _tag = PublicMethod.StringBuild("Panel", i);
            Transform panel = UpScreenGroup.GetUpObject(_tag).transform;

            // Sorting by name makes the chosen child the same on every run. The Contains check
            // skips a label already taken, and break keeps only one label per panel.
            foreach (Transform child in panel.Cast<Transform>().OrderBy(t => t.name))
            {
                UILabel label = child.GetComponent<UILabel>();
                if (!upobj.panellabels.Contains(label))
                {
                    upobj.panellabels.Add(label);
                    break;
                }
            }

            tapcount.Add(0);
        }
        DollActive("体", "左腕", "右足", "左足", "頭", "左目", "右目");
        yield return null;
    }

    protected override IEnumerator IFade()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
        yield return StartCoroutine(base.IFade());
        if (AdManager.Instance != null)
        {
            AdManager.Instance.BannerShow("下段バナー");
        }
        StartCoroutine(IEventStrat());
    }

    private IEnumerator IEventStrat()
    {
        List<TextData.Data.Content.Line> data = GetStageText.GetText("ステージ開始イベント");
        data[2].ClickEvent = IPhoto;
        data[4].ClickEvent = IPhotoClose;

        yield return StartCoroutine(GetStageTextSend(data, .035f, false, null, null));

        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
    }

    private IEnumerator IPhoto()
    {
        // Noise is turned off before the fade, and IPhotoClose turns it back on inside its own
        // fade callback.
        bgeffect.IsNoise = false;
        yield return StartCoroutine(stagefade.ITransAction(() =>
        {
            obj.photo.SetActive(true);
        }, Color.black, .25f));
    }

    private IEnumerator IPhotoClose()
    {
        yield return StartCoroutine(stagefade.ITransAction(() =>
        {
            obj.photo.SetActive(false);
            bgeffect.IsNoise = true;
        }, Color.black, .25f));
    }

    private IEnumerator IStageClear()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
        GetUpScreen.OnUpScreenName("DressBag");
        yield return StartCoroutine(GetStageTextSend("ステージクリア", .035f, true, null, IStageClearEnd));
        // Runs only after the clear text, and with it the end callback, has finished.
        GetStageGroup.IsObjColl = true;
        GetStageClear.EventStart(null);
    }

    private IEnumerator IStageClearEnd()
    {
        AudioController.StopMusic(0.25f);
        yield return null;
    }

    protected override void SetText()
    {
    }
    #endregion

    #region Eventmethod
    public override void OnStageMoveed()
    {
        base.OnStageMoveed();

        // Being at the entrance gives intensity 1; deeper in the room it drops to 0.5; any other
        // location stops the light.
        if (GetStageGroup.Location.Contains("702号室 出入口"))
        {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1f);
        }
        else if (GetStageGroup.Location.Contains("702号室 部屋"))
        {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
        }
        else
        {
            GetItem.ResonanceLight.Stop();            
        }
    }

    protected override void OnRoomOut()
    {
        base.OnRoomOut();
        GetItem.ResonanceLight.Stop();
    }

    public override void OnItem(ItemBox itembox)
    {
        // Stores the item's frame state in the session under the item's name.
        Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
    }

    public override void ItemUpScreen(ItemBox itembox)
    {
        base.ItemUpScreen(itembox);

        if (itembox.ItemName.Contains("メモ"))
        {
            // Chooses the memo text variant by whether the diary has been taken; OnMemo uses the
            // same rule.
            string suffix = Session.GetBoolean("日記ゲット", false) ? "(日記確認)" : "(日記未確認)";
            string texttag = PublicMethod.StringBuild("メモアップ", suffix);
            StartCoroutine(GetStageTextSend(texttag, .035f, false, null, null));
        }
        else if (itembox.ItemName.Contains("日記"))
        {
            StartCoroutine(GetStageTextSend("日記アップ", .035f, false, null, null));
        }
    }
    #endregion

    #region Other
    public void OnDiary()
    {
        Session.SetBoolean("日記ゲット", true);
        obj.diary.SetActive(false);
        GetItem.OnItemGetTwoString("アイテム(日記)", "Diary");
        GetUpScreen.OnUpScreenName("Diary");
        StartCoroutine(GetStageTextSend("日記ゲット", .035f, false, null, null));
    }

    public void OnMemo()
    {
        Session.SetBoolean("メモゲット", true);
        obj.memo.SetActive(false);
        GetItem.OnItemGetTwoString("アイテム(メモ)", "Memo");
        GetUpScreen.OnUpScreenName("Memo");
        string suffix = Session.GetBoolean("日記ゲット", false) ? "(日記確認)" : "(日記未確認)";
        string texttag = PublicMethod.StringBuild("メモゲット", suffix);
        StartCoroutine(GetStageTextSend(texttag, .035f, false, null, null));
    }

    public void OnDressBag()
    {
        GetUpScreen.OnUpScreenName("DressBag");
        StartCoroutine(GetStageTextSend("バッグアップ", .035f, false, null, null));
    }

    public void OnDressBagLock()
    {
        GetUpScreen.OnUpScreenName("DressBagLock");
        StartCoroutine(GetStageTextSend("鍵アップ", .035f, false, null, null));
    }

    public void OnPanel1()
    {
        Check(0);
    }

    public void OnPanel2()
    {
        Check(1);
    }

    public void OnPanel3()
    {
        Check(2);
    }

    private void Check(int id)
    {
        AudioController.Play("テンキー音");
        // Wraps at the last index: a count of 6 (Length 7 minus 1) goes to 0, and otherwise it
        // adds 1.
        int next = (tapcount[id] >= panellist.Length - 1) ? 0 : tapcount[id] + 1;
        upobj.panellabels[id].text = panellist[next];
        tapcount[id] = next;

        // Taps always cycle the label, but the answer is checked only once the diary or the memo
        // has been taken.
        if (!Session.GetBoolean("日記ゲット", false) &&
            !Session.GetBoolean("メモゲット", false))
        {
            return;
        }

        bool solved = true;
        // Compares each panel's text in order with its answer and stops at the first mismatch.
        for (int i = 0; i < upobj.panellabels.Count && i < answer_list.Length; i++)
        {
            solved &= (upobj.panellabels[i].text == answer_list[i]);
            if (!solved)
            {
                break;
            }
        }

        if (solved)
        {
            GetTextWindow.IsUICollid = true;
            StartCoroutine(ISuccess());
        }
    }

    private IEnumerator ISuccess()
    {
        AudioController.Play("箱開ける音");
        upobj.baglock_open.SetActive(true);
        upobj.bag_open.SetActive(true);

        yield return StartCoroutine(GetCommonTextSend("鍵開く", .035f, true, null, null));

        // Started without yield, so ISuccess ends while the clear sequence runs on its own.
        StartCoroutine(IStageClear());
    }
    #endregion
}
