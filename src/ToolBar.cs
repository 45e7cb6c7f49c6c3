/*
 * Runs the toolbar that steps through stage event groups with left and right arrows and shows the
 * current stage tag in the top bar. Init must run first: it reads the group ID range from
 * StageGroup, picks the group that is already active, sets arrow visibility and the label, and
 * caches the game manager. OnArrow then moves EventGroupID through LeftMove or RightMove,
 * activates that group and refreshes the label. In Once mode the ID is clamped at the ends and the
 * arrows hide. In Loop mode it wraps around. The Top and Bottom classes wrap the scene objects so
 * the rest of the game can toggle the bars, arrows and room-out button.
 */
using UnityEngine;
using UIInfo;
using System;

public class ToolBar : MonoBehaviour {
  /// <summary>
  /// Bit flags: Top is 1, Bottom is 2 and All is 3. The toggle methods test each bit with HasFlag,
  /// so passing All switches both bars.
  /// </summary>
  [Flags]
  public enum Type{
    Top     = 1 << 0,
    Bottom  = 1 << 1,
    All     = Top|Bottom,
  }

  /// <summary>
  /// Once stops at the first and last group and hides the arrow at that end; Loop keeps both arrows
  /// shown and wraps from one end to the other.
  /// </summary>
  public enum BehaviorType {
    Once,
    Loop,
  }

  [SerializeField]
  BehaviorType behaviortype;
  [SerializeField]
  Top top;
  [SerializeField]
  Bottom bottom;
  [SerializeField]
  UILabel floorlabel;

  /// <summary>
  /// The saved offset is added to the current height rather than assigned, so this flag stops a
  /// repeated Init from stacking it again.
  /// </summary>
  bool toolpos = false;

  BaseGameManager manager;

  public Top GetTop{
    get{
      return this.top;
    }
  }
  public Bottom GetBottom{
    get{
      return this.bottom;
    }
  }

  public UILabel FloorLabel{
    get{
      return floorlabel;
    }
  }

  public int EventGroupID{get;private set;}
  public int MaxEventGroupNum{get;private set;}
  public int MinEventGroupNum{get;private set;}

  /**
    *初期化
    */
  public void Init(){
    if (manager == null) {
      manager = Singleton<BaseGameManager>.Instance;
    }

    //最初に表示するイベントグループ
    //表示されているイベントグループの番号を取得する
    MaxEventGroupNum = Singleton<StageGroup>.Instance.GetLocationMaxID();
    MinEventGroupNum = Singleton<StageGroup>.Instance.GetLocationMinID();
    // The first active group between min and max (both inclusive) becomes current; if none is
    // active, EventGroupID keeps its previous value, which is zero on the first call.
    for (int i = MinEventGroupNum; i <= MaxEventGroupNum; ++i) {
      StageEventGroup group = Singleton<StageGroup>.Instance.GroupList[i];
      if (group.CacheGameObject.activeSelf) {
        EventGroupID = i;
        break;
      }
    }

    BottomButtonActive();

    top.StageLabel = PublicMethod.StringBuild("-", StageGroup.StageTag(EventGroupID), "-");

    if (!toolpos) {
      // Uses 8 when the "toolpos" key has never been saved.
      bottom.AnchorHeight += PlayerPrefs.GetFloat("toolpos", 8f);
      toolpos = true;
    }
  }

  void BottomButtonActive()
  {
    // Example in Once mode with min 1 and max 4: at ID 1 the left arrow hides and the right shows;
    // at ID 4 it is the other way round.
    if (behaviortype == BehaviorType.Once) {
      bottom.IsLeftArrowActive  = EventGroupID > MinEventGroupNum;
      bottom.IsRightArrowActive = EventGroupID < MaxEventGroupNum;
    }
    else {
      bottom.IsLeftArrowActive  = true;
      bottom.IsRightArrowActive = true;
    }
  }

  public void IsToolBarActive(Type type){
    // Showing the top bar also shows the ad icon when an AdManager exists; hiding the top bar
    // hides it.
    if(type.HasFlag(Type.Top)){
      top.IsActive = true;
      //広告アイコン表示
      if (Singleton<AdManager>.Instance != null) {
        Singleton<AdManager>.Instance.IconShow();
      }
    }
    if(type.HasFlag(Type.Bottom)){
      bottom.IsActive = true;
    }
  }

  public void IsToolBarInActive(Type type){
    if(type.HasFlag(Type.Top)){
      top.IsActive = false;
      //広告アイコン非表示
      if (Singleton<AdManager>.Instance != null) {
        Singleton<AdManager>.Instance.IconHide();
      }
    }
    if(type.HasFlag(Type.Bottom)){
      bottom.IsActive = false;
    }
  }

  /**
  * 矢印によるイベントグループ更新
  */
  public void OnArrow(Transform obj){

    AudioController.Play("タップ");

    bool isStageMoveed = false;

    // The game manager gets first say; only when it reports no move, or is absent, does the
    // toolbar step its own ID. After either branch, the group at EventGroupID is activated, the
    // label is refreshed and the manager is notified.
    if(obj == bottom.LeftTransform){
      if (manager != null) {
        isStageMoveed = manager.OnLeftMove();
      }
      if (!isStageMoveed) {
        LeftMove();
      }
    }
    else if(obj == bottom.RightTransform){
      if (manager != null) {
        isStageMoveed = manager.OnRightMove();
      }
      if (!isStageMoveed) {
        RightMove();
      }
    }

    StageGroup.EventGroupActive(EventGroupID);
    SetLocation(StageGroup.StageTag(EventGroupID));

    //ステージ移動時に表示する
    if (manager != null) {
      manager.OnStageMoveed();
    }
  }

  public void SetLocation(string location){
    top.StageLabel = PublicMethod.StringBuild("-", location, "-");
  }

  public void LeftMove()
  {
    // Once mode with min 0 and max 3: from 1 the ID becomes 0, the right arrow is shown, and the
    // clamp hides the left arrow. Loop mode: from 0 the ID becomes -1 and wraps to 3.
    --EventGroupID;
    //左に行ける最大値が最小のイベント番号の次番号
    if (behaviortype == BehaviorType.Once) {
      bottom.IsRightArrowActive = true;
      if (EventGroupID <= MinEventGroupNum) {
        EventGroupID = MinEventGroupNum;
        bottom.IsLeftArrowActive = false;
      }
    }
    //行ける最大値が最小イベント番号
    else {
      if (EventGroupID < MinEventGroupNum) {
        EventGroupID = MaxEventGroupNum;
      }
    }
  }

  public void RightMove()
  {
    // Once mode with max 3: from 2 the ID becomes 3 and the right arrow hides. Loop mode: from 3
    // the ID becomes 4 and wraps to the minimum.
    ++EventGroupID;
    //行ける最大値が最大のイベント番号の次番号
    if (behaviortype == BehaviorType.Once) {
      bottom.IsLeftArrowActive = true;
      if (EventGroupID >= MaxEventGroupNum) {
        EventGroupID = MaxEventGroupNum;
        bottom.IsRightArrowActive = false;
      }
    }
    //行ける最大値が最小イベント番号
    else {
      if (EventGroupID > MaxEventGroupNum) {
        EventGroupID = MinEventGroupNum;
      }
    }
  }

  [Serializable]
  public class Top {
    [SerializeField]
    GameObject obj;
    [SerializeField]
    UILabel stage_label;

    public string StageLabel{
      get{return stage_label.text;}
      set{
        if (stage_label != null) {
          // Null or empty text is replaced by a fixed placeholder, and nothing is written when no
          // label is assigned.
          stage_label.text = (string.IsNullOrEmpty(value) ? "タグ無し" : value);
        }
      }
    }
    public bool IsActive{
      get{return obj.activeSelf;}
      set{obj.SetActive(value);}
    }
  }

  [Serializable]
  public class Bottom {

    [SerializeField]
    GameObject obj;
    [SerializeField]
    UISprite leftarrow;
    [SerializeField]
    UISprite rightarrow;
    [SerializeField]
    GameObject roomout_button;

    UIAnchor anchor;

    UIEventTrigger roomout_event;

    /// <summary>
    /// Looks up the UIAnchor on the bottom object the first time it is needed and keeps it. The
    /// setter changes only the y offset, then asks the anchor to run once right away so the bar
    /// moves at once.
    /// </summary>
    public float AnchorHeight{
      get{
        if (anchor == null) {
          anchor = obj.GetComponent<UIAnchor>();
        }
        return anchor.pixelOffset.y;
      }
      set{
        if (anchor == null) {
          anchor = obj.GetComponent<UIAnchor>();
        }
        Vector2 off = anchor.pixelOffset;
        off.y = value;
        anchor.pixelOffset = off;
        anchor.runOnlyOnce = true;
        anchor.AnchorUpdate();
      }
    }

    public bool IsActive{
      get{return obj.activeSelf;}
      set{obj.SetActive(value);}
    }

    public Transform LeftTransform{
      get{return leftarrow.cachedTransform;}
    }
    public Transform RightTransform{
      get{return rightarrow.cachedTransform;}
    }
    public bool IsLeftArrowActive{
      get{
        return leftarrow.cachedGameObject.activeSelf;
      }
      set{
        ArrowActive(leftarrow, false, value);
      }
    }
    public bool IsRightArrowActive{
      get{
        return rightarrow.cachedGameObject.activeSelf;
      }
      set{
        ArrowActive(rightarrow, false, value);
      }
    }

    public UIEventTrigger RoomOutButton{
      get{
        if (roomout_event == null) {
          roomout_event   = roomout_button.GetComponent<UIEventTrigger>();
        }
        return roomout_event;
      }
    }

    public bool IsRoomOutButton
    {
      get{ return roomout_button.activeSelf; }
      set{ roomout_button.SetActive(value);   }
    }

    /// <summary>
    /// With iscolor false the arrow is simply shown or hidden. Otherwise it stays visible, and it
    /// and any direct-child labels are turned grey.
    /// </summary>
    void ArrowActive(UISprite arrow, bool iscolor, bool value){
      
      if (!iscolor) {
        arrow.SetActive(value);
      }
      else{
        arrow.SetColor(Color.gray);
        Transform arrowtransform = arrow.cachedTransform;
        for (int i = 0; i < arrowtransform.childCount; ++i) {
          UILabel label = arrowtransform.GetChild(i).GetComponent<UILabel>();
          if (label != null) {
            label.SetColor(Color.gray);
          }
        }
      }
    }
  }
}
