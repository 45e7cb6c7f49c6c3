/*
 * Runs a hotel stage whose exit is a bag locked by a six-step left/right code. The code counts
 * only after the Session flags "ユニットバス確認" (set by UpShampoo) and "ティッシュ確認" (set by the tissue
 * swipes) are both on; without them every full entry fails. Init builds the up-screen references
 * that the lock and tissue handlers index into: the bag lock states and three tissue stages. A
 * correct code opens the bag and starts the stage-clear sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class GameManager04 : BaseGameManager
{
    [SerializeField]
    private Obj obj;

    /// <summary>
    /// Filled in Init from the up-screen group, not the inspector, so the handlers need Init to
    /// have run first.
    /// </summary>
    private UpObj upobj;

    private int count;

    /// <summary>
    /// Comma-separated record of the left/right presses. OnBagKey and failed attempts reset it to
    /// empty.
    /// </summary>
    private string answer;

    /// <summary>
    /// swypecount is the number of tissues pulled and indexes tissuepaper_list; swypeon marks a
    /// drag in progress.
    /// </summary>
    private int swypecount;
    private bool swypeon;

    /// <summary>
    /// The required press order. Check evaluates once this many presses (6) are recorded.
    /// </summary>
    private string[] answerlist = new string[] {
        "左","右","左","左","左","右"
    };

    [ContextMenu("Cache")]
	private new void Cache () {
		base.Cache ();
	}
	
	protected override IEnumerator Init ()
    {
        GetStageGroup.SetLocation("2F");
        GetStageGroup.ActiveStage("2F 廊下");

        GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);

        GetUpScreen.ElevatorButtonActive(new string[] { "1F", "2F", "3F"});

        upobj.key_close = UpScreenGroup.GetUpObject("BagKeyClose");
        upobj.key_open = UpScreenGroup.GetUpObject("BagKeyOpen");
        upobj.tissuepaper_list = new List<GameObject>();

        for(int i = 1; i <= 3; i++) {
            // Formats 1 to 3 as Tissue01, Tissue02 and Tissue03. Index 2 is the final state, shown
            // after two pulls.
            string _tag = PublicMethod.StringBuild("Tissue", i.ToString("d2"));
            upobj.tissuepaper_list.Add(UpScreenGroup.GetUpObject(_tag));
        }

        DollActive(new string [] { "体", "左腕", "右腕" });

        yield return null;
	}

    protected override IEnumerator IFade()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
        yield return StartCoroutine(base.IFade());
        if (Singleton<AdManager>.Instance != null) Singleton<AdManager>.Instance.BannerShow("下段バナー");
        AudioController.PlayMusic("ステージBGM");

        StartCoroutine(IEventStrat());
    }

    private IEnumerator IEventStrat()
    {
        yield return StartCoroutine(GetStageTextSend("ステージ開始イベント"
            , sendtime: 0.035f, isend_uicoll: true, startmetod: null, endmetod: null));

        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);

        GetTextWindow.IsUICollid = false;
    }

    private IEnumerator IStageClear()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

        GetUpScreen.OnUpScreenName("KeyBagInDoll");

        yield return StartCoroutine(GetStageTextSend("ステージクリア"
            , sendtime: 0.035f, isend_uicoll: true, startmetod: null, endmetod: IStageClearEnd));

        GetStageGroup.IsObjColl = true;
        GetStageClear.EventStart();
    }

    private IEnumerator IStageClearEnd()
    {
        AudioController.StopMusic(0.25f);

        yield return null;
    }

    protected override void SetText()
    {
    }

    public override void OnStageMoveed()
    {
        base.OnStageMoveed();

        if (GetStageGroup.Location.Contains("3F エレベーター前")) {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1.0f);
        }
        else if (GetStageGroup.Location.Contains("3F 廊下")) {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
        }
        else {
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
        Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
    }

    public override void ItemUpScreen(ItemBox itembox)
    {
        base.ItemUpScreen(itembox);

        if (itembox.ItemName.Contains("カッター")) {

        }
    }

    public override void UpShampoo() {
        GetUpScreen.OnUpScreenName("Shampoo304");
        AudioController.Play("タップ");
        // This flag is one of the two conditions the bag lock needs. The text variant depends on
        // whether the tissues were already done.
        Session.SetBoolean("ユニットバス確認", true);
        if (Session.GetBoolean("ティッシュ確認", false)) {
            StartCoroutine(GetStageTextSend("ティッシュ後シャンプーアップ", 0.035f, false, null, null));
        }
        else {
            StartCoroutine(GetStageTextSend("シャンプーアップ", 0.035f, false, null, null));
        }
    }

    public void OnBag()
    {
        // Once the bag is open, tapping it does nothing.
        if (upobj.key_open.activeSelf) return;
        GetUpScreen.OnUpScreenName("KeyBag");
        StartCoroutine(GetStageTextSend("バッグアップ", 0.035f, false, null, null));
    }

    public void OnBagKey() {
        answer = string.Empty;
        GetUpScreen.OnUpScreenName("KeySt4");
        StopSendMethod("バッグアップ");
        StartCoroutine(GetStageTextSend("バッグ鍵アップ", 0.035f, false, null, null));
    }

    public void OnLeftKey() {
        Check("左");
    }

    public void OnRightKey() {
        Check("右");
    }

    private void Check(string dir) {
        AudioController.Play("テンキー音");

        // Example: the presses 左 then 右 give "左,右". The sixth press gives six parts and triggers
        // evaluation.
        if (string.IsNullOrEmpty(answer)) {
            answer = dir;
        }
        else {
            answer = PublicMethod.StringBuild(answer, ",", dir);
        }
        if (answer.Split(',').Length >= answerlist.Length) {
            GetTextWindow.IsUICollid = true;

            // Without both Session flags, the entry fails whatever the sequence.
            if (Session.GetBoolean("ユニットバス確認",false) && Session.GetBoolean("ティッシュ確認",false)) {
                bool success = true;
                string[] answergroup = answer.Split(',');

                // Every position is compared with no early exit; any mismatch leaves success
                // false.
                for (int i = 0; i < answergroup.Length && i < answerlist.Length; i++) {
                    success &= answergroup[i] == answerlist[i];
                }
                StopSendMethod("バッグ鍵アップ");
                if (success) {
                    StartCoroutine(ISuccess());
                }
                else {
                    // The record is cleared so that a fresh six-press attempt can start.
                    answer = string.Empty;
                    StartCoroutine(IFaild());
                }
            }
            else {
                answer = string.Empty;
                StartCoroutine(IFaild());
            }
        }
    }

    private IEnumerator ISuccess() {

        AudioController.Play("箱開ける音");
        upobj.key_close.SetActive(false);
        upobj.key_open.SetActive(true);

        yield return StartCoroutine(GetCommonTextSend("鍵開く"
            , sendtime: 0.035f, isend_uicoll: true, startmetod: null, endmetod: null));

        GetUpScreen.OnUpScreenName("KeyBag");

        // IStageClear is started without waiting, after the view returns to the bag.
        StartCoroutine(IStageClear());
    }

    private IEnumerator IFaild() {
        yield return StartCoroutine(GetStageTextSend("バッグ開かない"
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));
    }

    public void OnTissue() {
        GetUpScreen.OnUpScreenName("Tissue");
        string _tag = upobj.tissuepaper_list[2].activeSelf ? "ティッシュスワイプ後アップ" : "ティッシュアップ";
        StartCoroutine(GetStageTextSend(_tag, 0.035f, false, null, null));
    }

    public void OnTissueDragStart() {
        // A new drag is refused while one is active or once the last tissue is showing.
        if (swypeon || upobj.tissuepaper_list[2].activeSelf) return;
        swypeon = true;
    }

    /// <summary>
    /// A drag that was started raises swypecount. Example: the first swipe gives count 1, hiding
    /// tissue 0 and showing tissue 1. The second gives count 2 and shows tissue 2, which sets
    /// "ティッシュ確認" and switches to the post-swipe text.
    /// </summary>
    public void OnTissueDragEnd() {
        if (swypeon) {
            AudioController.Play("st4ティッシュ取る音");
            swypecount++;
            swypeon = false;
        }
        upobj.tissuepaper_list[swypecount - 1].SetActive(false);
        upobj.tissuepaper_list[swypecount].SetActive(true);
        if (upobj.tissuepaper_list[2].activeSelf) {
            Session.SetBoolean("ティッシュ確認", true);
            StopSendMethod("ティッシュアップ");
            StartCoroutine(GetStageTextSend("ティッシュスワイプ後アップ", 0.035f, false, null, null));
        }
    }

    [System.Serializable]
    public struct Obj
    {
        public GameObject bag;
    }

    /// <summary>
    /// Not serialized; Init fills it entirely.
    /// </summary>
    private struct UpObj {
        public GameObject key_close;
        public GameObject key_open;
        public List<GameObject> tissuepaper_list;
    }
}
