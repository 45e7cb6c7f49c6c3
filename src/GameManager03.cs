/*
 * Runs a hotel stage that ends when the pillow is tapped while the cutter is selected. The soap
 * and the clear case are combined into a soap case. Until that soap case is held, the four-letter
 * pencil-case lock ignores every code. Init wires each lock panel to one label and one tap
 * counter. OnItem copies each item's active frame into a Session flag keyed by the item name.
 * Those flags decide whether the soap case can be built and whether the pillow ends the stage,
 * while other flags pick which dialogue variant plays.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

public class GameManager03 : BaseGameManager
{
    /// <summary>
    /// Assigned in the inspector. The pancilcase entries hold the stage's pencil case as closed
    /// (0), opened (1) and emptied (2); Init, ICheck and OnCutter switch between them.
    /// </summary>
    [SerializeField]
    private Obj obj;

    private GameObject clearcase;

    private GameObject key_open;
    private GameObject key_close;

    /// <summary>
    /// One label per lock panel, in panel order 1 to 4. Check compares them by index against
    /// answer_list.
    /// </summary>
    private List<UILabel> keylabel_list = new List<UILabel>();

    /// <summary>
    /// The letters each panel cycles through. After a tap, a panel shows panellist[tapcount[id]].
    /// </summary>
    private string[] panellist = new string [] {
        "A","D","O","P","R","S","Z"
    };
    /// <summary>
    /// The current letter index of each panel. Init adds one 0 per panel.
    /// </summary>
    private List<int> tapcount = new List<int>();
    /// <summary>
    /// The required letters for panels 1 to 4. In panellist they sit at indices 5, 2, 0 and 3, so
    /// from index 0 reaching S takes 5 taps and O takes 2; A comes back after 7 taps.
    /// </summary>
    private string[] answer_list = new string[] {
        "S","O","A","P"
    };
    /// <summary>
    /// Up-screen pencil case views: index 0 is closed, index 1 is open.
    /// </summary>
    private List<GameObject> panelcase_list = new List<GameObject>();

    [ContextMenu("Cache")]
    private void Cache() {
        base.Cache();
    }

    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("1F");
        GetStageGroup.ActiveStage("1F レストラン");
        
        GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);

        GetUpScreen.ElevatorButtonActive(new string [] {"1F","2F"});

        obj.pillow[0].SetActive(true);
        obj.pillow[1].SetActive(false);

        obj.pancilcase[0].SetActive(true);
        obj.pancilcase[1].SetActive(false);
        obj.pancilcase[2].SetActive(false);


        // The panels are named Panel1 to Panel4. The children of each are walked in name order,
        // and the first UILabel not already listed is kept, then the walk stops. That gives at
        // most one label per panel, in panel order. A counter is added for every panel even if no
        // label was found.
        for(int i = 1; i <= 4; i++) {
            string _tag = PublicMethod.StringBuild("Panel",i);
            Transform panel = UpScreenGroup.GetUpObject(_tag).transform;

            foreach(Transform child in panel.Cast<Transform>().OrderBy(t => t.name)) {

                UILabel cachelabel = child.GetComponent<UILabel>();

                if (!keylabel_list.Contains(cachelabel))
                {
                    keylabel_list.Add(cachelabel);
                    break;
                }                
            }
            tapcount.Add(0);
        }

        panelcase_list.Add(UpScreenGroup.GetUpObject("PencilCaseClose"));
        panelcase_list.Add(UpScreenGroup.GetUpObject("PencilCaseOpen"));
        key_open = UpScreenGroup.GetUpObject("KeyOpen");
        key_close = UpScreenGroup.GetUpObject("KeyClose");


        clearcase = UpScreenGroup.GetUpObject("ObjClearCase");
        // The clear case starts visible. OnClearCase hides it once collected.
        clearcase.SetActive(true);
        DollActive("体");

        yield return null;
    }

    protected override IEnumerator IFade()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

        yield return StartCoroutine(base.IFade());

        if(Singleton<AdManager>.Instance != null) Singleton<AdManager>.Instance.BannerShow("下段バナー");

        AudioController.PlayMusic("ステージBGM");

        // Not awaited. The opening dialogue re-enables the whole toolbar when it ends.
        StartCoroutine(IEventStrat());
    }

    private IEnumerator IStageClear()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

        GetUpScreen.OnUpScreenName("DollLefttArm");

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

        // The resonance is strongest (1.0) at the room 202 entrance and weaker (0.5) inside the
        // room. Anywhere else it stops.
        if (GetStageGroup.Location.Contains("202号室 出入口")) {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1.0f);
        }
        else if (GetStageGroup.Location.Contains("202号室 部屋")) {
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

    public override void OnItem(ItemBox itembox) {
        // Stores under the item's own name whether its frame is active, for example "アイテム(カッター)".
        // OnPillow and OnSoapCase read these keys.
        Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
    }

    public override void ItemUpScreen(ItemBox itembox) {
        base.ItemUpScreen(itembox);

        if (itembox.ItemName.Contains("カッター")) {
            // The cutter close-up has its own text once the pillow has been examined.
            string _tag = Session.GetBoolean("枕調べた", false) ? "枕を調べた後のカッターアップ" : "カッターアップ";
            StartCoroutine(GetStageTextSend(_tag, 0.035f, false, null, null));
        }
        else if (itembox.ItemName.Contains("透明ケース")){
            StartCoroutine(GetStageTextSend("透明ケースアップ", 0.035f, false, null, null));
        }
        else if (itembox.ItemName == "アイテム(石鹸)")
        {
            StartCoroutine(GetStageTextSend("石鹸アップ", 0.035f, false, null, null));
        }
        else if (itembox.ItemName.Contains("石鹸入りケース"))
        {
            StartCoroutine(GetStageTextSend("石鹸入りケースアップ", 0.035f, false, null, null));
        }
    }

    public override void UpDustBox() {
        // The stage's own dust-box close-up shows only in a location containing "201" and only
        // until the clear case is taken. Otherwise the base handler runs.
        if (GetStageGroup.Location.Contains("201") && !Session.GetBoolean("透明ケースゲット",false)) {
            AudioController.Play("タップ");
            GetUpScreen.OnUpScreenName("DustBoxSt3");
            StartCoroutine(GetStageTextSend("ゴミ箱アップ", 0.035f, false, null, null));
        }
        else base.UpDustBox();
    }

    private IEnumerator IEventStrat()
    {
        yield return StartCoroutine(GetStageTextSend("ステージ開始イベント"
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));

        GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
    }

    #region 0F

    public void OnPillow()
    {
        // Setting this flag switches the cutter close-up and cutter pickup texts to their
        // post-pillow variants.
        if (!Session.GetBoolean("枕調べた", false)) {
            Session.SetBoolean("枕調べた", true);
        }

        // Cutting needs the cutter's frame to be active (set in OnItem); owning the cutter is not
        // enough. Without it, the text depends on whether the cutter was already obtained.
        if (Session.GetBoolean("アイテム(カッター)",false)) {
            AudioController.Play("st3枕裂く");
            StartCoroutine(IStageClear());
        }
        else {
            AudioController.Play("タップ");
            if (!Session.GetBoolean("カッターゲット",false)) {
                StartCoroutine(GetStageTextSend("枕切る前", 0.035f, false, null, null));
            }
            else {
                StartCoroutine(GetStageTextSend("カッターゲットした後の枕", 0.035f, false, null, null));
            }
        }
    }

    public void OnSoap()
    {
        obj.soap.SetActive(false);

        GetItem.OnItemGetTwoString("アイテム(石鹸)", "Soap");
        GetUpScreen.OnUpScreenName("Soap");

        StartCoroutine(IGetSoap());
    }

    private IEnumerator IGetSoap() {
        yield return StartCoroutine(GetStageTextSend("石鹸ゲット"
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));

        GetTextWindow.IsUICollid = false;
    }

    public void OnClearCase()
    {
        Session.SetBoolean("透明ケースゲット", true);

        clearcase.SetActive(false);

        GetItem.OnItemGetTwoString("アイテム(透明ケース)", "ClearCase");
        GetUpScreen.OnUpScreenName("ClearCase");

        StartCoroutine(IGetClearCase());
    }

    private IEnumerator IGetClearCase() {
        yield return StartCoroutine(GetStageTextSend("透明ケースゲット"
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));

        GetTextWindow.IsUICollid = false;
    }

    public void OnSoapCase()
    {
        // Continues when either the soap frame or the clear case frame is active; the tap is
        // ignored only if neither is. The two items are then merged into the soap case.
        if (!(Session.GetBoolean("アイテム(石鹸)", false) | Session.GetBoolean("アイテム(透明ケース)", false))) return;

        // This flag is what lets Check evaluate the pencil-case code.
        Session.SetBoolean("石鹸入りケースゲット", true);

        GetItem.Synthesis(new string [] { "アイテム(透明ケース)", "アイテム(石鹸)" });
        GetItem.OnItemGetTwoString("アイテム(石鹸入りケース)", "SoapCase");
        GetUpScreen.OnUpScreenName("SoapCase");

        StartCoroutine(IGetSoapCase());
    }

    private IEnumerator IGetSoapCase() {
        yield return StartCoroutine(GetStageTextSend("石鹸入りケースゲット"
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));

        GetTextWindow.IsUICollid = false;
    }

    public void OnPencilCase()
    {
        AudioController.Play("タップ");
        // pancilcase[0] is active only while the case is still locked, so it picks the locked or
        // unlocked close-up text.
        string _tag = obj.pancilcase[0].activeSelf ? "ふで箱アップ" : "ふで箱鍵解錠後アップ";
        GetUpScreen.OnUpScreenName("PencilCase");
        StartCoroutine(GetStageTextSend(_tag, 0.035f, false, null, null));
    }

    public void OnPencilCaseKey()
    {
        AudioController.Play("タップ");
        GetUpScreen.OnUpScreenName("PencilCaseKey");
        StartCoroutine(GetStageTextSend("ふで箱鍵アップ", 0.035f, false, null, null));
    }

    public void OnKeyPanel1()
    {
        PanelChange(0);
        Check();
    }

    public void OnKeyPanel2() {
        PanelChange(1);
        Check();
    }

    public void OnKeyPanel3()
    {
        PanelChange(2);
        Check();
    }

    public void OnKeyPanel4()
    {
        PanelChange(3);
        Check();
    }

    private void PanelChange(int id) {
        AudioController.Play("テンキー音");
        // Moves to the next letter and wraps from the last index (6) back to 0. Example: tapcount
        // 6 becomes 0 and shows "A"; tapcount 1 becomes 2 and shows "O".
        int next = tapcount[id] >= panellist.Length - 1 ? 0 : tapcount[id] + 1;
        keylabel_list[id].text = panellist[next];
        tapcount[id] = next;
    }

    private void Check() {
        // Before the soap case is obtained, the letters still change but no code is checked.
        if (!Session.GetBoolean("石鹸入りケースゲット",false)) return;

        bool success = true;

        // Compares panel by panel and stops at the first mismatch. Only the first min(label count,
        // 4) positions are checked.
        for (int i = 0; i < keylabel_list.Count && i < answer_list.Length; i++) {
            success &= keylabel_list[i].text == answer_list[i];
            if (!success) break;
        }

        if (success) {
            StartCoroutine(ICheck());
        }
    }

    private IEnumerator ICheck() {
        // Blocks UI input while the unlock plays, then swaps both the up-screen and the stage
        // versions of the key and the case to the opened state.
        GetTextWindow.IsUICollid = true;

        AudioController.Play("箱開ける音");

        key_close.SetActive(false);
        key_open.SetActive(true);
        panelcase_list[0].SetActive(false);
        panelcase_list[1].SetActive(true);
        obj.pancilcase[0].SetActive(false);
        obj.pancilcase[1].SetActive(true);

        // Ends the key close-up dialogue so that the unlock text replaces it.
        StopSendMethod("ふで箱鍵アップ");

        yield return StartCoroutine(GetStageTextSend("鍵開く"
            , sendtime: 0.035f, isend_uicoll: true, startmetod: null, endmetod: null));

        // Returns to the pencil case view, which now shows the opened case.
        GetUpScreen.OnUpScreenName("PencilCase");

        yield return StartCoroutine(GetStageTextSend("ふで箱鍵解錠後アップ"
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));
    }
    
    public void OnCutter() {
        // Moves the stage pencil case to its emptied state (index 2) once the cutter is taken.
        obj.pancilcase[1].SetActive(false);
        obj.pancilcase[2].SetActive(true);

        Session.SetBoolean("カッターゲット", true);

        GetItem.OnItemGetTwoString("アイテム(カッター)", "Cutter");
        GetUpScreen.OnUpScreenName("Cutter");

        StartCoroutine(IGetCutter());
    }

    private IEnumerator IGetCutter() {
        string _tag = Session.GetBoolean("枕調べた", false) ? "枕を調べた後のカッターゲット" : "カッターゲット";
        yield return StartCoroutine(GetStageTextSend(_tag
            , sendtime: 0.035f, isend_uicoll: false, startmetod: null, endmetod: null));
    }

    #endregion

    /// <summary>
    /// Inspector-assigned scene objects. Init shows pillow entry 0 and hides entry 1.
    /// </summary>
    [System.Serializable]
    public struct Obj
    {
        public GameObject resonance_light;
        public GameObject soap;
        public List <GameObject> pancilcase;
        public List <GameObject> pillow;
    }
}
