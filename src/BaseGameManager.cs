/*
 * Runs one stage scene as a singleton. Its Start coroutine shows the loading fade, marks the
 * current stage as cleared in PlayerPrefs, caches the shared UI, text, item, fade, stage and
 * elevator singletons, then awaits the Init hook, wires the room-out button and awaits the IFade
 * hook that lifts the fade. Handlers that move between hotel locations share one pattern: set the
 * StageGroup location, activate a stage by name, then reset the toolbar. Tapped objects play a
 * sound and run a text coroutine kept per tag in textsend, so a later tap can stop it. The floor
 * string set in IFade drives the elevator labels and the corridor and room stage names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Object = System.Object;

public class BaseGameManager : Singleton<BaseGameManager> {
    protected BackGroundEffect bgeffect;
    protected StageFade stagefade;

    /// <summary>
    /// Latest text coroutine per tag, filled by AddTextSend and read by StopSendMethod and the Up
    /// handlers; an enumerator can be run only once, so each tap stores a fresh one before starting
    /// it.
    /// </summary>
    protected Dictionary<string, IEnumerator> textsend = new Dictionary<string, IEnumerator>();

    /// <summary>
    /// Can be set in the inspector; if it is left empty, Start fills it through Cache from the
    /// first child, by name, that has an Elevator.
    /// </summary>
    [SerializeField] private Elevator elevator;

    /// <summary>
    /// Floor prefix of the current location, such as "3F", first set in IFade and changed by
    /// OnElevatorFloorButton; corridor, room and elevator stage names are built from it.
    /// </summary>
    protected string floor;
    /// <summary>
    /// Set by OnElevatorButton and cleared by OnElevator, so repeated presses during the call delay
    /// start only one elevator call.
    /// </summary>
    private bool iselevator_button;

    [Serializable]
    protected struct TweenObj {
        public Transform transform;
        public SpriteRenderer render;
        public TweenPosition pos;
        public TweenColor color;
    }

    /// <summary>
    /// Set while the application is paused; OnApplicationPause is the only base-class writer.
    /// </summary>
    public bool IsPause { get; protected set; }

    protected virtual void Awake() { }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the awaits below happen in order over
    /// frames: the Init hook finishes before the UI is initialised and the button is wired, and
    /// IFade runs last.
    /// </summary>
    private IEnumerator Start() {
        FadeManager.SetActive(true, 1.0f);
        FadeManager.LoadingStart();

        stagefade = transform.GetComponentInChildren<StageFade>();
        bgeffect = FindObjectOfType<BackGroundEffect>();
        // The effect is optional; when it is present, a sprite tagged BackGround must also exist,
        // or the lookup below throws.
        if(bgeffect != null) {
            var bg_sprite = GameObject.FindGameObjectWithTag("BackGround").GetComponent<SpriteRenderer>();
            var bg_bounds = bg_sprite.bounds;
            var min_y = bg_bounds.min.y;
            var max_y = bg_bounds.max.y;
            bgeffect.SetPoint(min_y, max_y);
        }

        SceneManager.Init();
        // Stage numbers are the scene ID plus one. For example, scene ID 2 gives stage 3, so the
        // key "ステージ3_クリア" is stored as 1 when the stage is entered.
        var stagenumber = SceneManager.NowSceneID + 1;
        var cleartag = "ステージ" + stagenumber + "_クリア";
        PlayerPrefs.SetInt( cleartag, 1 );

        GetUI = Singleton<UIManager>.Instance;
        GetTextWindow = Singleton<TextWindow>.Instance;
        GetItem = Singleton<ItemManager>.Instance;
        GetCommonText = GameDataExtension.Data.CommonText;
        GetStageText = GameDataExtension.Data.StageText;
        GetFade = Singleton<FadeManager>.Instance;
        GetStageGroup = Singleton<StageGroup>.Instance;
        GetStageGroup.IsObjColl = true;
        // Cache must run before Init below, which would otherwise be called on a null elevator.
        if(GetElevator == null)
            Cache();
        GetElevator.Init(GetStageGroup.GroupList);
        GetUpScreen = Singleton<UpScreenGroup>.Instance;
        GetStageClear = Singleton<StageClear>.Instance;

        // SetText runs before the Init hook, so subclasses can prepare text that Init uses.
        SetText();
        yield return StartCoroutine(Init());
        GetUI.Init();

        EventDelegate.Set( GetUI.GetToolBar.GetBottom.RoomOutButton.onRelease, OnRoomOut );
        yield return StartCoroutine(IFade());
    }

    protected virtual IEnumerator Init() {
        yield return null;
    }

    protected virtual IEnumerator IFade() {
        // Keeps the part of Location before the first 'の'; a location of "3Fの廊下" gives "3F", and a
        // location without 'の' is kept whole.
        floor = GetStageGroup.Location.Split( 'の' )[0];
        
        // True for stage 2 and up, except stage 6. Scene ID 0 (stage 1) gives false, ID 3 (stage
        // 4) gives true, and ID 5 (stage 6) gives false.
        IsGhost = SceneManager.NowSceneID + 1 >= 2 && SceneManager.NowSceneID + 1 != 6;

        FadeManager.LoadingStop();
        yield return StartCoroutine( GetFade.Brightly( 0.25f ) );
    }

    protected virtual void SetText() { }

    public void ObjActive( GameObject obj ) {
        obj.SetActive( true );
    }

    public void ObjInActive( GameObject obj ) {
        obj.SetActive( false );
    }

    protected virtual void OnDestroy() {
        // Clears all Session flags when the scene object is destroyed, so the flags read by the
        // handlers below do not carry over to the next scene.
        Session.AllDelete();
        StopAllCoroutines();
    }

    protected UIManager GetUI { get; private set; }
    protected TextWindow GetTextWindow { get; private set; }
    protected TextData GetCommonText { get; private set; }
    protected TextData GetStageText { get; private set; }
    protected FadeManager GetFade { get; private set; }
    protected ItemManager GetItem { get; private set; }
    protected StageGroup GetStageGroup { get; private set; }
    protected UpScreenGroup GetUpScreen { get; private set; }
    protected StageClear GetStageClear { get; private set; }

    public bool IsGhost { get; protected set; }

    /// <summary>
    /// Only a pause-to-resume change shows the ad; a resume without an earlier pause does nothing.
    /// </summary>
    protected virtual void OnApplicationPause( bool pauseStatus ) {
        if ( pauseStatus ) {
            if ( !IsPause ) {
                IsPause = true;
            }
        } else if ( IsPause ) {
            IsPause = false;

            if ( Singleton<AdManager>.Instance != null ) {
                Singleton<AdManager>.Instance.GoodAdShow();
            }
        }
    }

    protected TweenObj GetTweenObj(GameObject obj)
        => new TweenObj {
            transform = obj.transform,
            render = obj.GetComponent<SpriteRenderer>(),
            pos = obj.GetComponent<TweenPosition>(),
            color = obj.GetComponent<TweenColor>(),
        };

    /// <summary>
    /// Returns the enumerator without starting it; the caller must pass it to StartCoroutine or
    /// AddTextSend. The four pairs below differ only in where the string overloads look up the
    /// text.
    /// </summary>
    protected IEnumerator GetStageTextSend(List<TextData.Data.Content.Line> data, float sendtime = 0.035f, bool isend_uicoll = false, Func<IEnumerator> startmetod = null,
        Func<IEnumerator> endmetod = null)
        => GetTextWindow.TextSend(data, sendtime, isend_uicoll, startmetod, endmetod);

    protected IEnumerator GetStageTextSend(string texttag, float sendtime = 0.035f, bool isend_uicoll = false, Func<IEnumerator> startmetod = null,
        Func<IEnumerator> endmetod = null
    ) {
        // Stage texts come from the StageText table by tag alone.
        var data = GetStageText.GetText(texttag);
        return GetStageTextSend(data, sendtime, isend_uicoll, startmetod, endmetod);
    }

    protected IEnumerator GetCommonTextSend(List<TextData.Data.Content.Line> data, float sendtime = 0.035f, bool isend_uicoll = false, Func<IEnumerator> startmetod = null,
        Func<IEnumerator> endmetod = null)
        => GetTextWindow.TextSend(data, sendtime, isend_uicoll, startmetod, endmetod);

    protected IEnumerator GetCommonTextSend(string texttag, float sendtime = 0.035f, bool isend_uicoll = false, Func<IEnumerator> startmetod = null,
        Func<IEnumerator> endmetod = null
    ) {
        // CommonText section 0 holds the shared object texts; the bad-end and true-end overloads
        // read sections 1 and 2 instead.
        var data = GetCommonText.GetText(0, texttag);
        return GetCommonTextSend(data, sendtime, isend_uicoll, startmetod, endmetod);
    }

    protected IEnumerator GetBadEndTextSend(List<TextData.Data.Content.Line> data, float sendtime = 0.035f, bool isend_uicoll = false, Func<IEnumerator> startmetod = null,
        Func<IEnumerator> endmetod = null)
        => GetTextWindow.TextSend(data, sendtime, isend_uicoll, startmetod, endmetod);

    protected IEnumerator GetBadEndTextSend(string texttag, float sendtime = 0.035f, bool isend_uicoll = false, Func<IEnumerator> startmetod = null,
        Func<IEnumerator> endmetod = null
    ) {
        // Looks up section 1 and then plays it through the common-text path, which calls the same
        // TextWindow.TextSend.
        var data = GetCommonText.GetText(1, texttag);
        return GetCommonTextSend(data, sendtime, isend_uicoll, startmetod, endmetod);
    }

    protected IEnumerator GetTrueEndTextSend(List<TextData.Data.Content.Line> data, float sendtime = 0.035f, bool isend_uicoll = false, Func<IEnumerator> startmetod = null,
        Func<IEnumerator> endmetod = null)
        => GetTextWindow.TextSend(data, sendtime, isend_uicoll, startmetod, endmetod);

    protected IEnumerator GetTrueEndTextSend(string texttag, float sendtime = 0.035f, bool isend_uicoll = false, Func<IEnumerator> startmetod = null,
        Func<IEnumerator> endmetod = null
    ) {
        var data = GetCommonText.GetText( 2, texttag );
        return GetCommonTextSend( data, sendtime, isend_uicoll, startmetod, endmetod );
    }

    /// <summary>
    /// Adds the coroutine under a new tag; for a known tag it replaces the stored one when the two
    /// hash codes differ, and keeps the old entry otherwise.
    /// </summary>
    protected void AddTextSend(string texttag, IEnumerator sendmethod) {
        // 辞書のキーを使って、コルーチンを設定する

        if(!textsend.ContainsKey(texttag)) {
            textsend.Add(texttag, sendmethod);
        } else {
            if(textsend[texttag].GetHashCode() != sendmethod.GetHashCode())
                textsend[texttag] = sendmethod;
        }
    }

    /// <summary>
    /// Waits for the coroutine to finish, then runs the optional callback; a null action is
    /// skipped.
    /// </summary>
    protected IEnumerator CoroutineStart(IEnumerator ienumerator, Action action) {
        yield return StartCoroutine(ienumerator);
        action?.Invoke();
    }

    /// <summary>
    /// Does nothing for a tag that was never added; otherwise it stops the coroutine last stored
    /// for that tag.
    /// </summary>
    protected void StopSendMethod(string texttag) {
        if(textsend.ContainsKey(texttag)) {
            StopCoroutine(textsend[texttag]);
        }
    }

    public virtual void OnStageMoveed() {
        // The room-out button is shown only when the location name contains "出入口", which is the
        // suffix OnCorridorDoor uses for room entrances.
        GetUI.GetToolBar.GetBottom.IsRoomOutButton = GetStageGroup.Location.Contains( "出入口" );
    }

    /// <summary>
    /// The base class returns false; subclasses override these two for stages with side moves.
    /// </summary>
    public virtual bool OnLeftMove()
        => false;

    public virtual bool OnRightMove()
        => false;

    /// <summary>
    /// Switches location and stage right away and blocks object taps, then starts a fade that runs
    /// the given actions.
    /// </summary>
    private void MoveStage(string locationname, string stagetag, Action action = null, Action endaction = null) {
        GetStageGroup.SetLocation(locationname);
        GetStageGroup.ActiveStage(stagetag);
        GetUI.GetToolBar.Init();
        GetStageGroup.IsObjColl = true;

        StartCoroutine(IMoveStage(1.5f, action, endaction));
    }

    private IEnumerator IMoveStage(float wait, Action action, Action endaction) {
        // Waits for the 1.5 s transition fade before the end step runs.
        yield return StartCoroutine(GetFade.TransFade(wait, action, Color.black, 0f));
        // If an end action is given, it replaces the tap unblocking, and something else must clear
        // IsObjColl later, as InElevatorOpenFinish does.
        if(endaction != null)
            endaction();
        else
            GetStageGroup.IsObjColl = false;
    }

    protected Elevator GetElevator {
        get => elevator;
    }

    protected void Cache() {
        if(elevator == null) {
            // Enumerating a Transform yields only its direct children; ordering them by name makes
            // the pick the same on every load.
            foreach(var tfm in transform.Cast<Transform>().OrderBy(t => t.name)) {
                var elevator = tfm.GetComponent<Elevator>();
                if(elevator != null) {
                    this.elevator = elevator;
                    break;
                }
            }
        }
    }

    #region UpScreen

    protected void DollActive(params string[] values) {
        // With no names given, this only hides "右腕"; named parts that UpScreenGroup cannot find
        // are skipped, and nothing is ever hidden when names are given.
        if(values.Length == 0)
            UpScreenGroup.GetUpObject("右腕").SetActive(false);

        for(int i = 0; i < values.Length; i++) {
            var part = UpScreenGroup.GetUpObject(values[i]);
            if(part != null)
                part.SetActive(true);
        }
    }

    #region Elevator

    public virtual void OnElevatorButton() {
        // Ignored when there is no elevator or a call is already pending.
        if(elevator == null || iselevator_button)
            return;

        iselevator_button = true;
        AudioController.Play("エレベーター音");
        // The elevator is called 0.5 s after the sound, using the location at the moment the delay
        // ends.
        CoroutineCommon.CallWaitForSeconds(0.5f, () => {
            elevator.OnElevatorButton(GetStageGroup.Location);
        });
    }

    public virtual void OnElevator() {
        if(elevator == null)
            return;

        // Re-arms the call button for the next visit.
        iselevator_button = false;
        // Turns the floor into a two-digit label: "3F" becomes "3" and then "03"; a floor like
        // "10F" stays "10".
        elevator.SetFloorLabel(floor.Replace("F", string.Empty).PadLeft(2, '0'));
        elevator.OnElevator(GetStageGroup.Location);

        GetStageGroup.SetLocation("ホテル");
        GetStageGroup.ActiveStage("エレベーター内");
        GetUI.GetToolBar.SetLocation("エレベーター内");
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
    }

    public virtual void OnElevatorOut() {
        if(elevator == null)
            return;

        // Hides the floor panel, then places the player in front of the elevator on the current
        // floor, for example "3F エレベーター前".
        elevator.SetFloorPanel(false);

        var stagename = floor + " エレベーター前";
        GetStageGroup.SetLocation(floor);
        GetStageGroup.ActiveStage(stagename);
        GetUI.GetToolBar.SetLocation(stagename);
        GetUI.GetToolBar.Init();
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
    }

    public virtual void OnElevatorFloorButton(string floortag) {
        // The key sound plays even when the press is ignored below.
        AudioController.Play("テンキー音");
        if(elevator == null)
            return;

        // Pressing the current floor, or a floor that UpScreenGroup does not accept, changes
        // nothing.
        if(floor == floortag || !GetUpScreen.IsElevatorButton(floortag))
            return;

        // floor is updated before the ride, so InElevatorCloseFinish shows the new floor's label.
        // Taps and the whole toolbar stay blocked from here until InElevatorOpenFinish.
        floor = floortag;
        GetUpScreen.UpScreenObjClose();
        elevator.InElevatorClose();
        GetStageGroup.IsObjColl = true;
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    }

    public void InElevatorCloseFinish() {
        // Reloads the elevator interior through the fade; the sound and new label are passed as
        // the fade action, and opening the doors replaces the default tap unblock.
        MoveStage("ホテル", "エレベーター内",
            () => {
                AudioController.Play("エレベーター音");
                elevator.SetFloorLabel(floor.Replace("F", string.Empty).PadLeft(2, '0'));
            },
            () => { elevator.InElevatorOpen(); }
        );
    }

    public virtual void InElevatorOpenFinish() {
        // Ends the ride started by OnElevatorFloorButton: unblocks taps and shows only the top
        // toolbar, while OnElevatorOut later brings back the bottom one.
        GetStageGroup.IsObjColl = false;
        GetUI.GetToolBar.Init();
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Top);
    }

    #endregion

    #region RoomOut

    protected virtual void OnRoomOut() {
        AudioController.Play("タップ");

        // Hides the button first, then moves to this floor's corridor stage, for example "3F 廊下".
        GetUI.GetToolBar.GetBottom.IsRoomOutButton = false;
        var stagename = floor + " 廊下";
        GetStageGroup.SetLocation(floor);
        GetStageGroup.ActiveStage(stagename);
        GetUI.GetToolBar.SetLocation(stagename);
        GetUI.GetToolBar.Init();
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
    }

    #endregion

    #region Item

    public virtual void OnItem(ItemBox itembox) { }

    public virtual void ItemUpScreen(ItemBox itembox) {
        // Only items whose name contains "袋" react: stage 9 plays one text, stages 1 to 8 play
        // another, and later stages play nothing.
        if(itembox.ItemName.Contains("袋")) {
            if(SceneManager.NowSceneID + 1 == 9) {
                StartCoroutine(GetCommonTextSend("全パーツ揃う"));
            } else if(SceneManager.NowSceneID + 1 <= 8) {
                StartCoroutine(GetCommonTextSend("袋アップ"));
            }
        }
    }

    #endregion

    #region Tutorial

    public virtual void TutorialFinish() {
        // Unblocks object taps; DollTutorialFinish below only shows the ad icon and leaves taps as
        // they are.
        GetStageGroup.IsObjColl = false;

        if(Singleton<AdManager>.Instance != null) {
            Singleton<AdManager>.Instance.IconShow();
        }
    }

    public virtual void DollTutorialFinish() {
        if(Singleton<AdManager>.Instance != null) {
            Singleton<AdManager>.Instance.IconShow();
        }
    }

    #endregion

    #region 3/8

    public virtual void UpFrontStand() {
        AudioController.Play("タップ");

        // In stage 6, while the "タイマースタート" flag is set and "みそら助ける" is not, every object tap plays
        // the "クリスステージ6用" text instead of its own; the same test repeats in each handler below.
        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("フロントスタンド", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("フロントスタンド", GetCommonTextSend("フロントスタンド"));
        }

        // The stored coroutine is started by tag, so StopSendMethod can stop it later.
        StartCoroutine(textsend["フロントスタンド"]);
    }

    public virtual void UpCalendar() {
        AudioController.Play("タップ");
        // Opens the close-up screen before the text starts; UpUnderBed, UpDustBox and
        // UpRefrigerator follow the same order.
        GetUpScreen.OnUpScreenName("Calendar");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("卓上カレンダー", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("卓上カレンダー", GetCommonTextSend("卓上カレンダー"));
        }

        StartCoroutine(textsend["卓上カレンダー"]);
    }

    public virtual void UpPainting() {
        AudioController.Play("タップ");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("絵画", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("絵画", GetCommonTextSend("絵画"));
        }

        StartCoroutine(textsend["絵画"]);
    }

    public virtual void UpVase() {
        AudioController.Play("タップ");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("花瓶", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("花瓶", GetCommonTextSend("花瓶"));
        }

        StartCoroutine(textsend["花瓶"]);
    }

    public virtual void UpRestaurantDoll() {
        AudioController.Play("タップ");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("人形", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("人形", GetCommonTextSend("人形"));
        }

        StartCoroutine(textsend["人形"]);
    }

    #endregion

    #region 4/8

    public virtual void UpElevatorButton() {
        AudioController.Play("タップ");
        GetUpScreen.OnUpScreenName("ElevatorButton");
        // Opens the elevator button close-up with a close button; it plays no text, so floor
        // presses reach OnElevatorFloorButton.
        GetUpScreen.IsCloseButton = true;
    }

    public virtual void OnCorridorDoor(string _name) {
        AudioController.Play("タップ");

        // A name like "Room5" parses to 5; if parsing fails, the room number stays 0 and gives
        // "00".
        int.TryParse(_name.Replace("Room", string.Empty), out var roomnumber);
        // Floor "3F" and room 5 give "305", so the stage becomes "305号室 出入口" and the location
        // becomes "305".
        var backname = floor.Replace("F", string.Empty) + roomnumber.ToString("d2");
        var stagename = backname + "号室 出入口";

        GetStageGroup.SetLocation(backname);
        GetStageGroup.ActiveStage(stagename);
        GetUI.GetToolBar.SetLocation(stagename);
        GetUI.GetToolBar.GetBottom.IsRoomOutButton = true;
        GetUI.GetToolBar.Init();
        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
        
        // Called after the move so subclasses see the new location; the base version shows the
        // room-out button again here.
        OnStageMoveed();
    }

    /// <summary>
    /// プレートを押した時のメソッド
    /// 2-4 4-5 6-4 7-4 8-4 9-4 で使用
    /// プレートには押した時の反応がなく
    /// ゲーム中に必要なアイテムもないのでテキストが出るだけの処理
    /// </summary>
    public virtual void OnCorridorDoorPlate(string _name) {

        AudioController.Play("タップ");

        // Uses the same number rule as OnCorridorDoor: "Plate5" on floor "3F" gives the text tag
        // "プレート305号室".
        int.TryParse(_name.Replace("Plate", string.Empty), out var roomnumber);

        var backname = floor.Replace("F", string.Empty) + roomnumber.ToString("d2");
        var tag = "プレート" + backname + "号室";

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend(tag, GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend(tag, GetCommonTextSend(tag));
        }

        StartCoroutine(textsend[tag]);
    }

    public virtual void UpUnderBed() {
        AudioController.Play("タップ");

        GetUpScreen.OnUpScreenName("UnderBed");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("冷蔵庫/ベッド下", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("冷蔵庫/ベッド下", GetCommonTextSend("冷蔵庫/ベッド下"));
        }

        StartCoroutine(textsend["冷蔵庫/ベッド下"]);
    }

    public virtual void UpUnderBedGhost() {
        AudioController.Play("タップ");
        // Stops the under-bed text still running from UpUnderBed before the ghost text starts, so
        // the two texts do not play at once.
        StopSendMethod("冷蔵庫/ベッド下");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("ベッド下お化け出現", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("ベッド下お化け出現", GetCommonTextSend("ベッド下お化け出現"));
        }

        StartCoroutine(textsend["ベッド下お化け出現"]);
    }

    public virtual void UpDustBox() {
        AudioController.Play("タップ");
        GetUpScreen.OnUpScreenName("DustBox");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("ゴミ箱", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("ゴミ箱", GetCommonTextSend("ゴミ箱"));
        }

        StartCoroutine(textsend["ゴミ箱"]);
    }

    #endregion

    #region 2-6

    public virtual void UpRefrigerator() {
        AudioController.Play("タップ");
        GetUpScreen.OnUpScreenName("Refrigerator");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("共通冷蔵庫アップ", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("共通冷蔵庫アップ", GetCommonTextSend("共通冷蔵庫アップ"));
        }

        StartCoroutine(textsend["共通冷蔵庫アップ"]);
    }


    /// <summary>
    /// 「2-6/4-7」だと「冷蔵庫を開けた」パターンか「ベッド下の引き出しを引いた」パターンか分かっているので
    /// ここで処理を完結出来る
    /// 「4-5/6-5/8-7/9-7」だと「冷蔵庫を開けた」パターンか「ベッド下お化けが出現」パターンか分かっているので
    /// ここで処理を完結出来る
    /// </summary>
    public virtual void UpRefrigeratorOpen() {
        AudioController.Play("タップ");
        // Stops the close-up text from UpRefrigerator, then plays the same "冷蔵庫/ベッド下" text that
        // UpUnderBed uses.
        StopSendMethod("共通冷蔵庫アップ");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("冷蔵庫/ベッド下", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("冷蔵庫/ベッド下", GetCommonTextSend("冷蔵庫/ベッド下"));
        }

        StartCoroutine(textsend["冷蔵庫/ベッド下"]);
    }

    #endregion

    #region 5-6 6-7 7-6 8-6 9-6

    public virtual void UpBehindCurtain() {
        AudioController.Play("タップ");


        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("奥のカーテン", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("奥のカーテン", GetCommonTextSend("奥のカーテン"));
        }

        StartCoroutine(textsend["奥のカーテン"]);
    }

    #endregion

    #region 4-4

    public virtual void UpShampoo() {
        AudioController.Play("タップ");


        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("シャンプー", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("シャンプー", GetCommonTextSend("シャンプー"));
        }

        StartCoroutine(textsend["シャンプー"]);
    }

    #endregion

    #region 7F

    //屋上のドアを押した時のメソッド
    public virtual void UpRooftopDoor() {
        AudioController.Play("タップ");

        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("扉", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("扉", GetCommonTextSend("扉"));
        }

        StartCoroutine(textsend["扉"]);
    }

    //屋上の人形の赤い台を押した時のメソッド
    public virtual void UpRooftopDollStand() {
        AudioController.Play("タップ");


        if((SceneManager.NowSceneID + 1 == 6)
            && (!Session.GetBoolean("みそら助ける"))
            && (Session.GetBoolean("タイマースタート"))) {
            AddTextSend("赤い台", GetCommonTextSend("クリスステージ6用"));
        } else {
            AddTextSend("赤い台", GetCommonTextSend("赤い台"));
        }

        StartCoroutine(textsend["赤い台"]);
    }

    #endregion

    #region 9-4 シャワールーム

    public virtual void UpExitRoomCurtain(GameObject close, GameObject open) {
        AudioController.Play("カーテン開ける音");
        // Swaps which of the two curtain objects is active; the bathroom handler below does the
        // same with its own sound.
        ActiveChange(close, open);
    }

    #endregion

    #region 9-5 バスルーム

    public virtual void UpBathRoomCurtain(GameObject close, GameObject open) {
        AudioController.Play("カーテン開ける音");
        ActiveChange(close, open);
    }

    #endregion

    protected void ActiveChange(GameObject defaultobj, GameObject obj) {
        // Swaps from whichever object is active; if neither is active, nothing changes, and if
        // both are active, only the first one is hidden.
        if(defaultobj.activeSelf) {
            defaultobj.SetActive(false);
            obj.SetActive(true);
        } else if(obj.activeSelf) {
            defaultobj.SetActive(true);
            obj.SetActive(false);
        }
    }

    #endregion
}
