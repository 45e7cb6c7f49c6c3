/*
 * Runs one stage's scripted flow, starting inside a hotel elevator, on top of the BaseGameManager
 * hooks. Init places the player, grants the bag item and caches the glowing body object. IFade
 * then locks the toolbar, runs the base fade and launches the opening dialogue, which steps the
 * floor label and opens the elevator. The overridden callbacks use one-time Session flags so that
 * each scripted scene plays only once. OnDollBodyGet leads into the doll tutorial, and
 * DollTutorialFinish starts the stage-clear sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GameManager02 : BaseGameManager
{
    /// <summary>
    /// Cached in Init from the stage object "オブジェ(光)". OnDollBodyGet hides it, so Init must run
    /// before that call.
    /// </summary>
    private GameObject dollbody;

    [ContextMenu("Cache")]
    private void Cache() {
        base.Cache();
    }

    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("ホテル");
        GetStageGroup.ActiveStage("エレベーター内 イベント用");

        GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);

        GetUpScreen.ElevatorButtonActive(new string [] {"1F"});

        dollbody = StageGroup.GetStageObject("オブジェ(光)");

        yield return null;
    }

    protected override IEnumerator IFade()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
        // The label starts at 05, and the opening event moves it through 06, 07 and 08 before the
        // doors open.
        GetElevator.SetFloorLabel("05");
        yield return StartCoroutine(base.IFade());

        if(Singleton<AdManager>.Instance != null) Singleton<AdManager>.Instance.BannerShow("下段バナー");

        AudioController.PlayMusic("ステージBGM");

        // Started without yield, so IFade ends while the opening event keeps running.
        StartCoroutine(IEventStrat());
    }

    private IEnumerator IStageClear() {
        // IStageClearEnd is handed over as the end callback, so the text sender runs the music
        // fade-out.
        yield return StartCoroutine(GetStageTextSend("ステージクリア"
            ,sendtime:0.035f,isend_uicoll:true,startmetod:null,endmetod:IStageClearEnd));
        GetStageGroup.IsObjColl = true;
        GetStageClear.EventStart();
    }

    private IEnumerator IStageClearEnd() {
        AudioController.StopMusic(0.25f);

        yield return null;
    }

    protected override void SetText()
    {
    }

    public override void OnStageMoveed() {
        base.OnStageMoveed();

        // The resonance is strong (1.0) at the front, weaker (0.5) at the restaurant, and stopped
        // anywhere else. Each location's dialogue plays only on the first visit, guarded by a
        // Session flag with the same name.
        if (GetStageGroup.Location.Contains("レストラン")) {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
            if (!Session.GetBoolean("レストラン",false)) {
                Session.SetBoolean("レストラン", true);
                StartCoroutine(GetStageTextSend("レストラン", sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));
            }
        }
        else if (GetStageGroup.Location.Contains("フロント")) {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1.0f);
            if (!Session.GetBoolean("フロント", false)) {
                Session.SetBoolean("フロント", true);
                StartCoroutine(GetStageTextSend("フロント", sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));
            }
        }
        else {
            GetItem.ResonanceLight.Stop();
        }
    }

    public override void OnElevator() {
        base.OnElevator();
        // The base handling always runs, but the re-entry dialogue plays only on the first call.
        if (!Session.GetBoolean("エレベーターに再度乗る", false)) {
            Session.SetBoolean("エレベーターに再度乗る",true);
            StartCoroutine(IInElevator());
        }
    }

    protected override void OnRoomOut()
    {
        base.OnRoomOut();
    }

    public override void InElevatorOpenFinish()
    {
        // The first door opening is replaced by the arrival conversation, and the base handler is
        // skipped that time. Every later opening goes to the base handler.
        if (!Session.GetBoolean("エレベーターが到着する", false)) {
            Session.SetBoolean("エレベーターが到着する", true);
            StartCoroutine(IConversationEvent());
        }
        else {
            base.InElevatorOpenFinish();
        }
    }

    public override void DollTutorialFinish() {

        StartCoroutine(IStageClear());
    }

    private IEnumerator IEventStrat()
    {
        List<TextData.Data.Content.Line> data = GetStageText.GetText("ステージ開始イベント");

        data[1].LinestartAction = () =>
        {
            GetElevator.SetFloorLabel("06");
        };

        data[3].LinestartAction = () =>
        {
            GetElevator.SetFloorLabel("07");
        };

        yield return StartCoroutine(GetStageTextSend(data
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));

        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = true;

        AudioController.Play("エレベーター音");

        // The label reaches 08 together with the elevator sound. The 0.5 s wait lets it show
        // before the doors open.
        GetElevator.SetFloorLabel("08");
        yield return new WaitForSeconds(0.5f);

        GetElevator.InElevatorEventOpen();
        
    }

    private IEnumerator IConversationEvent() {
        yield return StartCoroutine(GetStageTextSend("エレベーターが到着する"
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));

        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = true;

        // The move to 8F happens inside the fade callback while the screen is black, with a 0.5 s
        // hold. The inherited floor field is updated to match, and the floor panel is hidden.
        yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
        {
            GetStageGroup.SetLocation("8F");
            GetStageGroup.ActiveStage("8F 扉前");
            floor = "8F";
            GetElevator.SetFloorPanel(false);
        }
        , Color.black, in_wait: 0.5f));

        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = true;

        yield return StartCoroutine(GetStageTextSend("屋上の扉前での会話"
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));

        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetStageGroup.IsObjColl = true;

        // A second, shorter fade re-initialises the toolbar, shows only its top part and enables
        // tutorial pages before play resumes.
        yield return StartCoroutine(GetFade.TransFade(0.25f
            , () => {
                GetUI.GetToolBar.Init();
                GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Top);
                GetUI.GetTutorial.IsPageActive = true;
            }
            , Color.black, in_wait: 0.0f));

        GetStageGroup.IsObjColl = true;
    }

    private IEnumerator IInElevator()
    {
        yield return StartCoroutine(GetStageTextSend("エレベーターに再度乗る"
            , sendtime: 0.035f, isend_uicoll: true, startmetod: null, endmetod: null));

        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
        GetTextWindow.IsUICollid = false;
    }

    public void OnDollBodyGet() {

        GetItem.ResonanceLight.Stop();
        // Hides the cached object at once; the pickup dialogue then runs in IGetDollBody.
        dollbody.SetActive(false);
        StartCoroutine(IGetDollBody());
    }

    private IEnumerator IGetDollBody() {
        GetUpScreen.OnUpScreenName("DollBody");
        List<TextData.Data.Content.Line> data = GetStageText.GetText("体ゲット");

        yield return StartCoroutine(GetStageTextSend(data
            , sendtime: 0.035f, isend_uicoll: true, startmetod: null, endmetod: null));

        GetStageGroup.IsObjColl = true;

        GetUpScreen.UpScreenObjClose();
        GetStageGroup.IsObjColl = true;

        // Enabling the doll tutorial is the last step. The stage itself is cleared later, from
        // DollTutorialFinish.
        GetUI.GetTutorial.IsDollActive = true;

        yield return null;
    }
}
