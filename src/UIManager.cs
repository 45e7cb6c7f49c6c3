/*
 * Holds the toolbar, menu and tutorial for other code and routes button presses to them or to the
 * game manager. Init must run before the elevator buttons do anything, because it caches the game
 * manager.
 */
using UnityEngine;
using UIInfo;

public class UIManager : Singleton<UIManager> {

  [SerializeField]
  ToolBar toolbar;
  [SerializeField]
  Menu menu;

  [SerializeField]
  TutorialInfo tutorial;

  public ToolBar GetToolBar{
    get{return toolbar;}
  }
  public Menu GetMenu{
    get{return menu;}
  }
  public bool MenuActive{
    get;private set;
  }

  public TutorialInfo GetTutorial
  {
    get{ return tutorial; }
  }

  BaseGameManager manager;

  /// <summary>
  /// Initialises the toolbar, the menu and then the items, each skipped when absent, and caches the
  /// manager last.
  /// </summary>
  public void Init(){
    if (toolbar != null) {
      toolbar.Init();
    }
    if (menu != null) {
      menu.Init();
    }
    //アイテム初期化
    if (Singleton<ItemManager>.Instance != null) {
      Singleton<ItemManager>.Instance.Init();
    }

    if (manager == null) {
      manager = Singleton<BaseGameManager>.Instance;
    }
  }
  	
  //メニューを開く
  public void OnMenu(){
    if (menu == null) {
      return;
    }
    menu.OnMenu();
  }

  //ヒント
  public void OnHint(){
    // The hint button only hides the rectangle ad and the ad icon.
    if (Singleton<AdManager>.Instance != null) {
      Singleton<AdManager>.Instance.RectangleHide();
      Singleton<AdManager>.Instance.IconHide();
    }
  }
  
  //メニューを閉じる
  public void OnMenuClose(){
    menu.OnMenuClose();
  }

  public void Run(){
  }

  //EVボタン
  public void OnElevatorButton1F()
  {
    // Each floor button passes its floor label to the manager and is silently ignored until Init
    // has cached one.
    if (manager != null) {
      manager.OnElevatorFloorButton("1F");
    }
  }
  public void OnElevatorButton2F()
  {
    if (manager != null) {
      manager.OnElevatorFloorButton("2F");
    }
  }
  public void OnElevatorButton3F()
  {
    if (manager != null) {
      manager.OnElevatorFloorButton("3F");
    }
  }
  public void OnElevatorButton4F()
  {
    if (manager != null) {
      manager.OnElevatorFloorButton("4F");
    }
  }
  public void OnElevatorButton5F()
  {
    if (manager != null) {
      manager.OnElevatorFloorButton("5F");
    }
  }
  public void OnElevatorButton6F()
  {
    if (manager != null) {
      manager.OnElevatorFloorButton("6F");
    }
  }
  public void OnElevatorButton7F()
  {
    if (manager != null) {
      manager.OnElevatorFloorButton("7F");
    }
  }
  public void OnElevatorButtonR()
  {
    if (manager != null) {
      manager.OnElevatorFloorButton("8F");
    }
  }

  
}
