/*
 * Animates one elevator's door panels with NGUI TweenPositions and gates a walk-in collider. Init
 * gathers the doors from children sorted by name when the list or collider is missing, then
 * rewinds every tween. For objects whose name lacks "In", the collider stays off until the first
 * door's tween finishes. The in-elevator variant uses four doors: indices 0–1 play on close, 2–3
 * play on open, and OpenCloseChange swaps which pair is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ElevatorDoor : MonoBehaviour {
	
	[SerializeField]
	private List<TweenPosition> doors;
	
	[SerializeField]
	private GameObject movecoll;
	
	private float tweentime = 0.8f;
	
	/// <summary>
	/// 自分の配下からキャッシュする
	/// </summary>
	[ContextMenu("Cache")]
	private void Cache()
	{
		IEnumerable<Transform> sortedchildren = from Transform child in transform
			orderby child.name
				select child;
		
		foreach (Transform child in sortedchildren)
		{
			TweenPosition tpos = child.GetComponent<TweenPosition>();
			// Duplicates are skipped, so repeated Cache runs don't grow the list.
			if(tpos != null && !doors.Contains(tpos)) {
				doors.Add(tpos);
			}
			// The collider object is found by its exact child name.
			if(movecoll == null && child.name == "エレベータ内") {
				movecoll = child.gameObject;
			}
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init()
	{
		// Re-caching is skipped once doors and the collider are known; Cache also runs if only one
		// of them is missing.
		if(doors.Count > 0 && movecoll != null) {
			TweenInit();
			return;
		}
		
		Cache();
		TweenInit();
	}
	
	private void TweenInit()
	{
		// The object's name picks the mode: names containing "In" get plain rewinds with no
		// collider handling.
		if(!gameObject.name.Contains("In"))
		{
			for(int i = 0;i < doors.Count;i++)
			{
				doors[i].enabled = false;
				doors[i].duration = tweentime;
				doors[i].ResetToBeginning();
			}
			
			// SetOnFinished replaces earlier callbacks, so repeated TweenInit calls don't stack
			// them; it needs at least one door.
			doors[0].SetOnFinished(
				new EventDelegate.Callback(()=>
				{
					if(movecoll != null) {
						movecoll.collider2D.enabled = true;
					}
				}
			));
			
			if(movecoll != null) {
				movecoll.collider2D.enabled = false;
			}
		}
		else
		{
			for(int i = 0;i < doors.Count;i++)
			{
				doors[i].enabled = false;
				doors[i].duration = tweentime;
				doors[i].ResetToBeginning();
			}
		}
	}
	
	/// <summary>
	/// ボタン押下時の演出（ドア開閉）
	/// </summary>
	public void OnElevatorButton()
	{
		// For outer doors, the finish of doors[0] re-enables the collider set up in TweenInit.
		for(int i = 0;i < doors.Count;i++)
		{
			doors[i].enabled = true;
			doors[i].PlayForward();
		}
	}

	public void SetMoveCollActive(bool isactive)
	{
		if (movecoll != null) {
			movecoll.collider2D.enabled = isactive;
		}
	}
	
	/// <summary>
	/// エレベーターが到着するから中ドアを開閉させるじゃ
	/// </summary>
	public void OnElevator()
	{
		// Turns the collider off and rewinds all doors to their start positions.
		if(movecoll != null) {
			movecoll.collider2D.enabled = false;
		}
		
		TweenInit();
	}
	
	public void DoorReverse()
	{
		for(int i = 0;i < doors.Count;i++)
		{
			doors[i].enabled = true;
			doors[i].PlayReverse();
		}
	}
	
	public void ElevatorColl(bool isactive)
	{
		if(movecoll != null) {
			movecoll.collider2D.enabled = isactive;
		}
	}
	
	/// <summary>
	/// エレベータードアを開く
	/// </summary>
	public void InElevatorDoorOpen()
	{
		// Requires at least four doors; only the opening pair, indices 2 and 3, moves.
		for(int i = 2;i < 4;i++)
		{
			doors[i].enabled = true;
			doors[i].PlayForward();
		}
	}
	
	/// <summary>
	/// エレベータードアを閉める
	/// </summary>
	public void InElevatorDoorClose()
	{
		for(int i = 0;i < 2;i++)
		{
			doors[i].enabled = true;
			doors[i].PlayForward();
		}
	}
	
	public void OpenCloseChange(bool isopen)
	{
		for(int i = 0;i < doors.Count;i++)
		{
			doors[i].enabled = false;
			doors[i].ResetToBeginning();
		}
		
		doors[0].gameObject.SetActive(!isopen);
		doors[1].gameObject.SetActive(!isopen);
		doors[2].gameObject.SetActive(isopen);
		doors[3].gameObject.SetActive(isopen);
	}
}
