/*
 * Registers elevator doors for each stage event group and routes named requests to them. Init
 * walks each group's background children in name order and keys the doors as "Location の Tag". The
 * button, arrival, reverse and init calls ignore unknown keys. The in-elevator open and close
 * calls index fixed keys, and the finish calls report back to BaseGameManager.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Elevator : MonoBehaviour {
	
	// フロア表示部分
	private GameObject flooropanel = null;
	private UILabel floorlabel = null;
	
	// エレベーターのドア
	private Dictionary<string, ElevatorDoor> doorlist =
		new Dictionary<string, ElevatorDoor>();
	
	// サウンド用
	private BaseGameManager manager = null;
	
	// Use this for initialization
	void Start () {
		manager = Singleton<BaseGameManager>.Instance;
		
		UIManager uimanager = Singleton<UIManager>.Instance;
		if(floorlabel == null) {
			floorlabel = uimanager.GetToolBar.FloorLabel;
		}
		if(flooropanel == null) {
			// The floor panel is the grandparent of the toolbar's floor label.
			flooropanel = floorlabel.cachedTransform.parent.parent.gameObject;
		}
	}
	
	/// <summary>
	/// エレベーターの開閉用データ初期化
	/// </summary>
	public void Init(
		List<StageEventGroup> parents)
	{
		foreach(StageEventGroup parent in parents) {
			
			// 子供から取得するときはひと手間必要
			IEnumerable<Transform>sortedchildren = from Transform child
				in parent.BackGround
					orderby child.name
					select child;
			
			// Children are visited in name order, so the choice of door stays stable when a group
			// holds several.
			foreach(Transform child in sortedchildren) {
				
				ElevatorDoor elevatordoor =
					child.GetComponent<ElevatorDoor>();
				
				if(elevatordoor != null) {
					
					string doorkey = PublicMethod.StringBuild(
						parent.Location, "の", parent.Tag);
					// Only the first door per key is kept: two doors under one group, or two
					// groups with the same location and tag, register a single door.
					if(!doorlist.ContainsKey(doorkey)) {
						elevatordoor.Init();
						doorlist.Add(doorkey, elevatordoor);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// ボタン押下時の演出（ドア開閉）
	/// </summary>
	public void OnElevatorButton(string key)
	{
		if(doorlist.ContainsKey(key)) {
			doorlist[key].OnElevatorButton();
		}
	}
	
	/// <summary>
	/// エレベーターが到着するから中ドアを開閉させるじゃ
	/// </summary>
	public void OnElevator(string key)
	{
		if(doorlist.ContainsKey(key)) {
			doorlist[key].OnElevator();
		}
	}
	
	public void DoorReverse(string key)
	{
		if(doorlist.ContainsKey(key)) {
			doorlist[key].DoorReverse();
		}
	}
	
	public void DoorInit(string key)
	{
		if(doorlist.ContainsKey(key)) {
			doorlist[key].Init();
		}
	}
	
	/// <summary>
	/// エレベータードアを開く
	/// </summary>
	public void InElevatorOpen()
	{
		// These index the dictionary directly, so they throw KeyNotFoundException unless Init
		// registered a group producing exactly this key.
		doorlist["ホテルのエレベーター内"].InElevatorDoorOpen();
	}
	
	public void InElevatorEventOpen()
	{
		doorlist["ホテルのエレベーター内 イベント用"].InElevatorDoorOpen();
	}
	
	/// <summary>
	/// エレベータードアを閉める
	/// </summary>
	public void InElevatorClose()
	{
		doorlist["ホテルのエレベーター内"].InElevatorDoorClose();
	}
	
	/// <summary>
	/// エレベーターOPENアニメ完了終了
	/// </summary>
	public void InElevatorOpenFinish()
	{
		// OpenCloseChange(false) rewinds every tween, shows doors 0 and 1 and hides 2 and 3; the
		// close finish below does the opposite.
		doorlist["ホテルのエレベーター内"].OpenCloseChange(false);
		manager.InElevatorOpenFinish();
	}
	
	/// <summary>
	/// エレベーターCLOSEアニメ完了終了
	/// </summary>
	public void InElevatorCloseFinish()
	{
		doorlist["ホテルのエレベーター内"].OpenCloseChange(true);
		manager.InElevatorCloseFinish();
	}
	
	public void SetFloorPanel(bool isactive)
	{
		flooropanel.SetActive(isactive);
	}
	
	public void SetFloorLabel(string floor)
	{
		// Writing a floor also makes the panel visible.
		SetFloorPanel(true);
		floorlabel.text = floor;
	}
}
