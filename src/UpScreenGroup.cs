/*
 * Singleton that owns every close-up view. At Awake it runs Cache, which gathers the backgrounds
 * tagged UpScreenBg and the close button. It then instantiates each configured prefab under
 * itself, gives it an UpScreenEvent, and binds the inspector-built delegate lists to triggers with
 * matching names. After that it hides all children and builds the eight elevator floor buttons.
 * Opening a view shows the backgrounds, hides the previously open view tracked in prev_upobj,
 * swaps the bottom banner and hides the bottom toolbar. Closing is split between UpScreenClose,
 * which handles state and the toolbar, and UpScreenObjClose, which handles the view, banner and
 * button. Views are found through screenevent, keyed by prefab name without "(Clone)".
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// アップ画面（アップ写真系）
/// </summary>
public class UpScreenGroup : Singleton<UpScreenGroup>
{
    /// <summary>
    /// 背景オブジェクト
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private List<GameObject> bgobj = new List<GameObject>();
    /// <summary>
    /// アップ閉じるボタン
    /// </summary>
    [HideInInspector]
    [SerializeField]
    private GameObject upclose_button;

    /// <summary>
    /// 一つ前に開いていたアップ
    /// </summary>
    private GameObject prev_upobj = null;

    /// <summary>
    /// アップ画面に乗ってたイベント
    /// </summary>
    [SerializeField]
    [HideInInspector]
    private List<UpObjEvent> upobjevent = new List<UpObjEvent>();
    /// <summary>
    /// One inspector entry: a close-up prefab plus the events to bind inside it. The flag fields
    /// are requests that AddEvent, DeleteList and DeleteEvent consume.
    /// </summary>
    [System.Serializable]
    public class UpObjEvent
    {
        /// <summary>
        /// アップ画面プレハブ
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public GameObject prefabs;
        /// <summary>
        /// イベント
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public List<Event> upevent;
        public bool inspector;
        /// <summary>
        /// Set in the inspector to ask AddEvent to append one empty Event to upevent; AddEvent then
        /// clears it.
        /// </summary>
        public bool addevent;
        /// <summary>
        /// Marks this entry for DeleteList, which removes only the first marked entry per call.
        /// </summary>
        public bool delete;

        public UpObjEvent()
        {
            this.prefabs = null;
            this.upevent = new List<Event>();
        }

        /// <summary>
        /// Display label for the entry: the prefab's name, or a fixed placeholder string while no
        /// prefab is set.
        /// </summary>
        public string Tag { get { return prefabs != null ? prefabs.name : "アップ画面プレハブ無し"; } }

        /// <summary>
        /// objname is compared with trigger keys, which have spaces stripped, in every instantiated
        /// view. UpEventEntry assigns addevent to onPress, release to onRelease, drag to onDrag and
        /// dragout to onDragEnd.
        /// </summary>
        [System.Serializable]
        public class Event
        {
            public GameObject obj;
            public string objname;
            public List<EventDelegate> addevent;
            public List<EventDelegate> release;
            public List<EventDelegate> drag;
            public List<EventDelegate> dragout;
            /// <summary>
            /// DeleteEvent removes the first marked event of each entry per call.
            /// </summary>
            public bool delete;

            public Event()
            {
                addevent = new List<EventDelegate>();
                release = new List<EventDelegate>();
                drag = new List<EventDelegate>();
                dragout = new List<EventDelegate>();
            }
        }       
    }
    [HideInInspector]
    [SerializeField]
    public List<UpObjEvent> GetUpObjEvent { get { return upobjevent; } }



    /// <summary>
    /// アップ画面のアクティブ状態
    /// </summary>
    public bool IsUpScreen
    {
        get 
        {
            // The getter looks only at bgobj[0], while the setter switches every non-null entry.
            // That includes the stage group's ObjColl added in Start.
            return bgobj[0] != null ? bgobj[0].activeSelf : false;
        }
        set
        {
            for (int i = 0; i < bgobj.Count; i++)
            {
                if (bgobj[i] != null) bgobj[i].SetActive(value);
            }          
        }
    }
    /// <summary>
    /// アップ画面表示中かどうか
    /// </summary>
    public bool IsUp { get; private set; }
    /// <summary>
    /// 現在表示中のアップ画面名
    /// </summary>
    public string NowUpScreenName
    {
        get
        {
            var s = string.Empty;
            // Empty while no view is open, because every close and switch clears prev_upobj.
            // Otherwise it is the trimmed instance name, e.g. "UpGroceryP1".
            if (prev_upobj != null) s = prev_upobj.name;
            return s;
        }
    }
    /// <summary>
    /// アップ画面のオブジェクトの数
    /// </summary>
    public int UpObjCount { get { return upobj.Count; } }
    /// <summary>
    /// 閉じるボタンのアクティブ状態
    /// </summary>
    public bool IsCloseButton
    {
        get { return upclose_button.activeSelf; }
        set { upclose_button.SetActive(value); }
    }
    /// <summary>
    /// アップ画面（プレハブ）に生成されたオブジェクトのリスト
    /// </summary>
    private List<GameObject> upobj = new List<GameObject>();
    /// <summary>
    /// スクリーンイベント
    /// </summary>
    private Dictionary<string, UpScreenEvent> screenevent = new Dictionary<string, UpScreenEvent>();
    public Dictionary<string, UpScreenEvent> ScreenEvent { get { return screenevent; } }


    /// <summary>
    /// エレベーターの階数表示ボタン
    /// </summary>
    private Dictionary<string, ElevatorButton> elevator_button = new Dictionary<string, ElevatorButton>();


    [ContextMenu("Cache")]
    private void Cache()
    {
        // Runs from Awake and from the context menu. The Contains check stops a repeated run from
        // adding a background twice. Only direct children tagged UpScreenBg count. The close
        // button is the first direct child named UpCloseButton under a tagged background, in name
        // order. The search stops once one is set.
        foreach (Transform child in transform.Cast<Transform>().OrderBy(t => t.name))
        {
            if(child.tag == "UpScreenBg")
            {
                Debug.Log(child.gameObject);
                if (!bgobj.Contains(child.gameObject)) bgobj.Add(child.gameObject);

                //閉じるボタンを探す
                if (upclose_button == null)
                {
                    foreach (Transform bgchild in child.Cast<Transform>().OrderBy(t => t.name))
                    {
                        if (bgchild.gameObject.name == "UpCloseButton")
                        {
                            upclose_button = bgchild.gameObject;
                            break;
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // Order matters. IsCloseButton dereferences upclose_button, and Init's IsUpScreen = false
        // walks bgobj, so Cache has to fill both first.
        Cache();
        IsCloseButton = false;

        Init();
    }

	/// <summary>
	/// 初期化
	/// </summary>
	void Start () 
    {
        // Adding ObjColl here makes IsUpScreen and UpScreenObjClose switch it together with the
        // backgrounds. Contains keeps it from being added twice.
        if(!bgobj.Contains(Singleton<StageGroup>.Instance.ObjColl)) bgobj.Add(Singleton<StageGroup>.Instance.ObjColl);
	}


    
    /// <summary>
    /// アップ画面リスト追加
    /// </summary>
    public void AddList()
    {
        // Appends an entry with no prefab and an empty event list for the inspector to fill in.
        upobjevent.Add(new UpObjEvent());
    }

    /// <summary>
    /// アップ画面イベント追加
    /// </summary>
    public void AddEvent()
    {
        foreach (UpObjEvent obj in upobjevent)
        {
            if (obj.addevent)
            {
                obj.upevent.Add(new UpObjEvent.Event());
                obj.addevent = false;
            }
        }
    }

    /// <summary>
    /// アップ画面リスト削除
    /// </summary>
    public void DeleteList()
    {
        foreach (UpObjEvent obj in upobjevent)
        {
            if (obj.delete)
            {
                // The break right after Remove keeps the foreach from advancing over a changed
                // list. So one marked entry goes per call.
                upobjevent.Remove(obj);
                break;
            }
        }
    }

    /// <summary>
    /// アップ画面イベント削除
    /// </summary>
    public void DeleteEvent()
    {
        foreach (UpObjEvent obj in upobjevent)
        {
            foreach (UpObjEvent.Event e in obj.upevent)
            {
                if (e.delete)
                {
                    // This break leaves only the inner loop. Each entry therefore loses at most
                    // its first marked event per call, and the outer loop goes on to the next
                    // entry.
                    obj.upevent.Remove(e);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// アップ画面リスト全削除
    /// </summary>
    public void DeleteAllList()
    {
        upobjevent.Clear();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Init()
    {
        // Views are created first so that the deactivation pass below also hides them, along with
        // the backgrounds. SetElevatorButton comes after because _GetUpObject searches the
        // registered views.
        UpEventEntry();

        foreach (Transform child in transform.Cast<Transform>().OrderBy(t => t.name))
        {
            if (child.gameObject.activeSelf) child.SetActive(false);
        }

        //エレベーターの階数表示ボタンを取得
        SetElevatorButton();

        IsUpScreen = false;
    }
    /// <summary>
    /// アップ画面のイベント登録
    /// </summary>
    private void UpEventEntry()
    {
        for (int i = 0; i < upobjevent.Count; i++)
        {
            //プレハブがあるかどうか
            if (upobjevent[i].prefabs == null)
            {
                Debug.LogWarning("プレハブがありません！");
                continue;
            }
            
            //アップ画面生成
            var up_screen = NGUITools.AddChild(gameObject, upobjevent[i].prefabs);
            var up_screen_event = up_screen.AddComponent<UpScreenEvent>();

            //アップ画面の名前
            var obj_name = up_screen_event.name.Replace("(Clone)", string.Empty);  //UpGroceryP1(Clone) をUpGroceryP1に変更
            // The trimmed name becomes the screenevent key. A second prefab with the same name is
            // still created and hidden, but it is never registered, so it cannot be opened by name
            // and gets no delegates.
            up_screen_event.name = obj_name;

            //アップ画面にイベント登録
            up_screen_event.Init();

            //イベント登録
            if (!screenevent.ContainsKey(obj_name))
            {
                //そのアップ画面にイベントを登録していく
                screenevent.Add(obj_name,up_screen_event);

                //リストに付けたイベントwksk
                foreach (KeyValuePair<string, UIEventTrigger> kvp in screenevent[obj_name].EventTrigger)
                {
                    // Every event of every entry is checked, not only the entries for this prefab.
                    // An objname therefore binds to a same-named trigger in any view. When several
                    // events share a name, the last one in list order wins, because each match
                    // replaces all four lists.
                    foreach (var obj in upobjevent)
                    {
                        foreach (var uo in obj.upevent)
                        {
                            if (kvp.Key == uo.objname)
                            {
                                // List assignment copies the reference, so the trigger and the
                                // serialized entry share the same delegate lists.
                                kvp.Value.onPress = uo.addevent;
                                kvp.Value.onRelease = uo.release;
                                kvp.Value.onDrag = uo.drag;
                                kvp.Value.onDragEnd = uo.dragout;
                            }
                        }
                    }                   
                }
            }


        }
    }

    /// <summary>
    /// エレベーターの「Fボタン」を取得
    /// </summary>
    private void SetElevatorButton()
    {
        //1~8階
        for (int floor = 1; floor <= 8; floor++)
        {
            // The same key is used both to find the trigger object by name across all views and as
            // the elevator_button key. ElevatorButtonActive and IsElevatorButton must be given
            // keys in this form.
            string key = PublicMethod.StringBuild(floor, "F");
            //EFB_1F,2F,3F,4F,5F,6F,7F,8Fを取得
            var obj = _GetUpObject(key);

            //エレベーターの色を変える用
            var sprite = obj.GetComponent<UISprite>();

            //Fボタンのテキスト取得用
            UILabel label = null;
            // The label is the first direct child, in name order, that has a UILabel. If there is
            // none it stays null, which ElevatorButton skips.
            foreach (Transform child in obj.transform.Cast<Transform>().OrderBy(t => t.name))
            {
                var child_label = child.GetComponent<UILabel>();
                if (child_label != null)
                {
                    label = child_label;
                    break;
                }
            }

            //階数表示用ボタンリストに加える
            if (!elevator_button.ContainsKey(key))
            {
                //EFB_5FのEFB_5F(「5F,5F,5F」のやつ)とNGUIラベルを持たせる
                elevator_button.Add(key, new ElevatorButton(sprite, label));
            }
        }
    }
    /// <summary>
    /// エレベーターの「Fボタン」の表示
    /// </summary>
    /// <param name="key">該当Fボタンを指定</param>
    public void ElevatorButtonActive(params string[] keys)
    {
        //一旦全部非アクティブに
        foreach (KeyValuePair<string, ElevatorButton> kvp in elevator_button)
        {
            // Every button is greyed first, so each call sets the complete lit set. For example,
            // ("3F", "5F") leaves exactly those two white. No arguments leaves all grey, and
            // unknown keys are ignored.
            kvp.Value.IsActive = false;
        }

        //何も押されていない
        if (keys.Length <= 0) return;

        //押されたボタンだけアクティブ
        for (int i = 0; i < keys.Length; i++)
        {
            var key = keys[i];

            if (elevator_button.ContainsKey(key))
            {
                elevator_button[key].IsActive = true;
            }
        }
    }
    /// <summary>
    /// エレベーターの「Fボタン」が押されたかどうか
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public bool IsElevatorButton(string key)
    {
        if (elevator_button.ContainsKey(key))
        {
            // Reports the state left by the last ElevatorButtonActive call. Keys that were never
            // registered give false.
            return elevator_button[key].IsActive;
        }

        return false;
    }


	/// <summary>
	/// アップ画面を表示
	/// </summary>
	/// <param name="objname">アップ画面の名前</param>
	public void OnUpScreenName(string objname)
	{
		//該当するアップ画面を取得
		var up_screen = _GetUpScreenObj(objname);

		//もしnullならメソッドを抜ける
		if (up_screen == null) return;

		//アップ画面に入った時、下部バナー広告をアップバナーに切り替え
		if(Singleton<AdManager>.Instance != null)
		{
			// When no AdManager exists the banner swap is skipped, but the view still opens.
			Singleton<AdManager>.Instance.BannerHide("下段バナー");
			Singleton<AdManager>.Instance.BannerShow("アップ画面下段バナー");
		}

		//ツールバーを非表示
		Singleton<UIManager>.Instance.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

		IsUpScreen = true;  //アップ画面を表示
		IsUp = true;
        // The previous view is hidden before the new one is shown, so at most one view is active.
        // Reopening the view already shown hides it and then shows it again.
        if (prev_upobj != null)
        {
            prev_upobj.SetActive(false);
            prev_upobj = null;
        }

        up_screen.SetActive(true);

        prev_upobj = up_screen;
	}

    /// <summary>
    /// アップ画面を表示
    /// </summary>
    /// <param name="obj">アップ画面オブジェクト</param>
    public void OnUpScreen(GameObject obj)
    {
        // Same steps as OnUpScreenName, but the object is taken directly rather than looked up in
        // screenevent.
        if (obj == null)
        {
            Debug.Log("アップ画面がセットされていません！");
            return;
        }

		//アップ画面に入った時、下部バナー広告をアップバナーに切り替え
		if(Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.BannerHide("下段バナー");
			Singleton<AdManager>.Instance.BannerShow("アップ画面下段バナー");
		}

		//ツールバーを非表示
		Singleton<UIManager>.Instance.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		
		IsUpScreen = true;  //アップ画面を表示
		IsUp = true;
        if (prev_upobj != null)
        {
            prev_upobj.SetActive(false);
            prev_upobj = null;
        }

        obj.SetActive(true);

        prev_upobj = obj;
    }

    /// <summary>
    /// Activates the object and records it in upobj, whose size UpObjCount reports.
    /// </summary>
    private void AddAcitveObj(GameObject obj)
    {
        obj.SetActive(true);
        upobj.Add(obj);
    }
	
	/// <summary>
	/// アップ画面を閉じる
	/// </summary>
	public void OnUpScreenClose()
	{
		//ツールバーをアクティブ化
		UpScreenClose();

        //アップ画面のオブジェクトを閉じる
        UpScreenObjClose();
	}

    /// <summary>
    /// アップ画面の取得
    /// </summary>
    /// <param name="objname">該当オブジェクトを名前で検索</param>
    /// <returns>アップ画面</returns>
    public static GameObject GetUpScreenObj(string objname)
    {
        return Singleton<UpScreenGroup>.Instance._GetUpScreenObj(objname);
    }

    private GameObject _GetUpScreenObj(string objname)
    {
        // The key is built from "Up" and objname, so callers pass the view name without that
        // prefix; GameManager01 passes "UnderBedRightArm". An unknown name logs and returns null,
        // and OnUpScreenName then returns without changing anything.
        var key = PublicMethod.StringBuild("Up", objname);

        if (!screenevent.ContainsKey(key))
        {
            Debug.Log("アップ画面がセットされていません！");
            return null;
        }

        // CacheGameObject is set by UpScreenEvent.Init before the view is registered. This check
        // is true only if the object has since been destroyed, since Unity's == treats destroyed
        // objects as null.
        var up_screen = screenevent[key].CacheGameObject;
        if (up_screen == null)
        {
            Debug.Log("アップ画面がセットされていません！");
            return null;
        }

        return up_screen;        
    }
    /// <summary>
    /// アップ画面内のオブジェクトから、名前で検索
    /// </summary>
    /// <param name="objname">該当オブジェクトを名前で検索</param>
    /// <returns></returns>
    public static GameObject GetUpObject(string objname)
    {
        return Singleton<UpScreenGroup>.Instance._GetUpObject(objname);
    }

    private GameObject _GetUpObject(string objname)
    {
        // Returns the first match in dictionary enumeration order, so a trigger name used in two
        // views resolves to one of them with no defined preference. Only objects that carry a
        // UIEventTrigger can be found.
        foreach (var name in screenevent.Keys)
        {
            var triggers = screenevent[name].EventTrigger;

            if (triggers.ContainsKey(objname))
            {
                return triggers[objname].gameObject;
            }
        }

        Debug.LogWarning(PublicMethod.StringBuild("アップ画面の中に", objname, "オブジェクトがないよ！！"));

        return null;
    }
    /// <summary>
    /// アップ画面内のオブジェクトをactive
    /// </summary>
    /// <param name="objname"></param>
    public void UpObjectActive(string objname)
    {
        // Lookup goes through the trigger dictionaries, so only objects that have a UIEventTrigger
        // can be switched by name.
        var obj = _GetUpObject(objname);
        obj.SetActive(true);
    }
    /// <summary>
    /// アップ画面内のオブジェクトを非Active
    /// </summary>
    /// <param name="objname"></param>
    public void UpObjectInActive(string objname)
    {
        var obj = _GetUpObject(objname);
        obj.SetActive(false);
    }


    /// <summary>
    /// アップ画面オブジェクトを閉じる
    /// </summary>
    public void UpScreenObjClose()
    {
        //非アクティブ化
        if (prev_upobj == null)
        {
            // With no view open nothing changes, so the banner is not swapped back a second time.
            Debug.Log("アップ画面が表示されていません！");
            return;
        }

		//下部バナー広告の切り替え
		if(Singleton<AdManager>.Instance != null)
		{
			Singleton<AdManager>.Instance.BannerHide("アップ画面下段バナー");
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
		}

        prev_upobj.SetActive(false);
        prev_upobj = null;

        IsCloseButton = false;

        // Clears the stage group's ObjColl flag if it is set, the same as UpScreenClose does.
        if (Singleton<StageGroup>.Instance.IsObjColl) Singleton<StageGroup>.Instance.IsObjColl = false;

        //アップ時の背景も消す
        for (int i = 0; i < bgobj.Count; i++)
        {
            if (bgobj[i] != null) bgobj[i].SetActive(false);
        }

        // This clears IsUp. If it ran before UpScreenClose, that method would return at its !IsUp
        // guard and the bottom toolbar would stay hidden. OnUpScreenClose therefore calls
        // UpScreenClose first.
        IsUp = false;
    }
    /// <summary>
    /// ツールバーをアクティブ化
    /// </summary>
    public void UpScreenClose()
    {
        // Repeated closes do nothing once IsUp is false.
        if (!IsUp) return;

        IsUpScreen = false;     //アップ画面の非表示
        IsUp = false;

        if (Singleton<StageGroup>.Instance.IsObjColl) Singleton<StageGroup>.Instance.IsObjColl = false;

        // The bottom toolbar comes back only when the current location does not contain "エレベーター内".
        // Inside that location it stays hidden after a close-up.
        if (Singleton<StageGroup>.Instance != null && !Singleton<StageGroup>.Instance.Location.Contains("エレベーター内"))
        {           
            Singleton<UIManager>.Instance.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
        }
    }

    /// <summary>
    /// エレベーターの「Fボタン」のクラス
    /// </summary>
    private class ElevatorButton
    {
        private bool isactive;

        public ElevatorButton(UISprite _button, UILabel _label)
        {
            button = _button;
            label = _label;

            if (button != null) button.color = Color.gray;
            if (label != null) label.color = Color.gray;
            // Going through the property rather than the field applies the grey colours together
            // with the flag.
            IsActive = false;
        }

        private UISprite button;
        private UILabel label;
        public bool IsActive
        {
            get { return isactive; }
            set
            {
                isactive = value;

                // White marks a lit button and grey an unlit one. A missing sprite or label is
                // skipped, so the flag still updates.
                if (button != null) button.color = isactive ? Color.white : Color.gray;
                if (label != null) label.color = isactive ? Color.white : Color.gray;
            }
        }       
    }
}
