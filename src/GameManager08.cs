/*
 * Runs a stage built around a locked refrigerator. Init finds the up-screen objects and hides the
 * lock, the coffee can and the open lid until they are needed. Reading the door sign changes the
 * hint shown at the lock. OnLockInputOK compares the typed code with a fixed string, and a match
 * sets the unlock flag that UpRefrigerator and UpRefrigeratorOpen branch on. ISuccess reveals the
 * can, and OnCoffeeCan collects it. Opening the can's lid and then using the can opener runs
 * IStageClear. Text coroutines are registered by key in textsend so that later taps can stop them.
 */
using UnityEngine;
 using System.Collections;
using System.Collections.Generic;

public class GameManager08 : BaseGameManager {

	[System.Serializable]
	public struct Obj {
		public GameObject canopener;
	}

	[System.Serializable]
	struct UpObj {
		public GameObject refrige_close;
		public GameObject refrige_open;
		public GameObject refrige_lock;
		public GameObject coffeecan;
		public GameObject canlid_close;
		public GameObject canlid_open;
		public UIInput lock_input;
		public GameObject lock_open;
		public List<GameObject> doorsign;
	}
	

	
	/// <summary>
	/// obj is assigned in the inspector, while upobj is filled at runtime by Init.
	/// </summary>
	[SerializeField] Obj obj;
	UpObj upobj;

	
	
	[ContextMenu("Cache")]	
	void Cache () {
		base.Cache();
	}
	
	protected override IEnumerator Init () {
		GetStageGroup.SetLocation("5F");
		GetStageGroup.ActiveStage("5F 廊下");
		GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);
		GetUpScreen.ElevatorButtonActive("1F", "2F", "3F", "4F", "5F", "6F");
		
		upobj.refrige_close = UpScreenGroup.GetUpObject("RefrigeratorClose");
		upobj.refrige_open = UpScreenGroup.GetUpObject("RefrigeratorOpen");
		upobj.refrige_lock = UpScreenGroup.GetUpObject("St8DoorLock");
		upobj.coffeecan = UpScreenGroup.GetUpObject("St8CoffeeCan");
		upobj.lock_input = UpScreenGroup.GetUpObject("LockInput").GetComponent<UIInput>();
		upobj.lock_open = UpScreenGroup.GetUpObject("KeyOpen");
		upobj.canlid_close = UpScreenGroup.GetUpObject("CanLibClose");
		upobj.canlid_open = UpScreenGroup.GetUpObject("CanLibOpen");
		
		// Index 0 is one side of the sign and index 1 the other; UpDoorSign switches between them.
		upobj.doorsign = new List<GameObject>();
		upobj.doorsign.Add(UpScreenGroup.GetUpObject("DoorSign01"));
		upobj.doorsign.Add(UpScreenGroup.GetUpObject("DoorSign02"));
		
		
		// These stay hidden until UpRefrigerator, ISuccess or OnCanLidClose shows them.
		upobj.refrige_lock.SetActive(false);
		upobj.coffeecan.SetActive(false);
		upobj.canlid_open.SetActive(false);
		
		DollActive("体", "左腕", "右足", "左足", "頭", "左目");
		
		yield return null;
	}
	
	protected override IEnumerator IFade () {
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
		yield return StartCoroutine(base.IFade());
		if (Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
		}
		StartCoroutine(IEventStrat());
	}
	IEnumerator IEventStrat () {
		yield return StartCoroutine(GetStageTextSend("ステージ開始イベント"));
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
	}
	
	IEnumerator IStageClear () {
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
		GetUpScreen.OnUpScreenName("CoffeeCanTop");
		yield return StartCoroutine(GetStageTextSend("ステージクリア", isend_uicoll:true, endmetod:IStageClearEnd));
		GetStageGroup.IsObjColl = true;
		GetStageClear.EventStart(null);
	}
	IEnumerator IStageClearEnd () {
		AudioController.StopMusic(0.25f);
		yield return null;
	}

	protected override void SetText () {}
	
	public override void OnStageMoveed () {
		base.OnStageMoveed();
		// Before the can is collected, resonance is full in two locations, half at the entrance
		// and off elsewhere. After it is collected, resonance stays at half everywhere, and
		// OnRoomOut no longer stops it.
		if (!Session.GetBoolean("缶コーヒーゲット", false)) {
			if (MyExtention.MultipleContains(GetStageGroup.Location, "602号室 ユニットバス", "602号室 部屋")) {
				GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1f);
			} else if (GetStageGroup.Location.Contains("602号室 出入口")) {
				GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
			} else {
				GetItem.ResonanceLight.Stop();
			}
		} else {
			GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
		}
	}
	
	protected override void OnRoomOut () {
		base.OnRoomOut();
		if (!Session.GetBoolean("缶コーヒーゲット", false)) 
			GetItem.ResonanceLight.Stop();
	}
	
	public override void OnItem (ItemBox itembox) {
		Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
	}
	
	public override void ItemUpScreen (ItemBox itembox) {
		base.ItemUpScreen(itembox);
		if (itembox.ItemName.Contains("缶切り")) {
			// The text depends on whether the lid has been seen yet.
			string suffix = Session.GetBoolean("缶確認") ? "(缶確認)" : "(缶未確認)";
			string texttag = PublicMethod.StringBuild("缶切りアップ", suffix);
    		StartCoroutine(GetStageTextSend(texttag));
    	}
    	else if (itembox.ItemName.Contains("コーヒー")) {
    		StartCoroutine(GetStageTextSend("缶コーヒーアップ"));
    	}
	}
	
	public override void UpRefrigerator () {
		if (GetStageGroup.Location.Contains("602号室 出入口")) {
			AudioController.Play("タップ");
			GetUpScreen.OnUpScreenName("Refrigerator");
			// While the fridge is locked, the lock is shown and the closed door's collider is
			// turned off, so taps reach the lock instead of the door. ISuccess turns that collider
			// back on.
			if (!Session.GetBoolean("冷蔵庫ロック解除", false)) {
				upobj.refrige_lock.SetActive(true);
				upobj.refrige_close.collider2D.enabled = false;
				AddTextSend("冷蔵庫アップ", GetStageTextSend("冷蔵庫アップ"));
				StartCoroutine(textsend["冷蔵庫アップ"]);
			} else {
				AddTextSend("冷蔵庫アップ", GetCommonTextSend("共通冷蔵庫アップ"));
				StartCoroutine(textsend["冷蔵庫アップ"]);
			}
		} else {
			// In other locations the lock is hidden and the collider restored, so the base
			// refrigerator behaves normally there.
			upobj.refrige_lock.SetActive(false);
			upobj.refrige_close.collider2D.enabled = true;
			base.UpRefrigerator();
		}
	}
	
	public override void UpRefrigeratorOpen () {
		// Only between unlocking and collecting the can does the open fridge show this hint
		// instead of the base behaviour.
		if (GetStageGroup.Location.Contains("602号室 出入口") 
			&& Session.GetBoolean("冷蔵庫ロック解除", false)
			&& !Session.GetBoolean("缶コーヒーゲット", false)) {
			AudioController.Play("タップ");
			AddTextSend("何かある", GetCommonTextSend("何かある"));
			StartCoroutine(textsend["何かある"]);
		} else {
			base.UpRefrigeratorOpen();
		}
	}
	
	public void OnDoorSign () {
		AudioController.Play("タップ");
		GetUpScreen.OnUpScreenName("DoorSign");
		AddTextSend("ドアサイン表", GetStageTextSend("ドアサイン表"));
		StartCoroutine(textsend["ドアサイン表"]);
	}
	
	public void UpDoorSign () {
		AudioController.Play("タップ");
		// Switches which side is visible. The flag set next changes the hint text in OnLockInput.
		ActiveChange(upobj.doorsign[0], upobj.doorsign[1]);
		if (!Session.GetBoolean("ドアサイン確認")) Session.SetBoolean("ドアサイン確認", true);
		// Both keys are stopped so the previous side's text cannot keep running, and then the text
		// for the side now active is restarted.
		StopSendMethod("ドアサイン表");
		StopSendMethod("ドアサイン裏");
		if (upobj.doorsign[0].activeSelf) {
			AddTextSend("ドアサイン表", GetStageTextSend("ドアサイン表"));
			StartCoroutine(textsend["ドアサイン表"]);
		} else if(upobj.doorsign[1].activeSelf) {
			AddTextSend("ドアサイン裏", GetStageTextSend("ドアサイン裏"));
			StartCoroutine(textsend["ドアサイン裏"]);
		}
	}
	public void OnCanOpener () {
		AudioController.Play("タップ");
		// The suffix is chosen before the opener is hidden. Hiding the opener means it can be
		// taken only once.
		string suffix = Session.GetBoolean("缶確認") ? "(缶確認)" : "(缶未確認)";
		string texttag = PublicMethod.StringBuild("缶切りゲット", suffix);
		obj.canopener.SetActive(false);
		GetItem.OnItemGetTwoString("アイテム(缶切り)", "CanOpener");
		GetUpScreen.OnUpScreenName("CanOpener");
		StartCoroutine(GetStageTextSend(texttag));
	}
	
	
	public void OnLockInput () {
		AudioController.Play("タップ");
		string suffix = Session.GetBoolean("ドアサイン確認") ? "(ドアサイン確認)" : "(ドアサイン未確認)";
		string texttag = PublicMethod.StringBuild("鍵アップ", suffix);
		// Stops the fridge text started in UpRefrigerator before the lock screen's own text
		// begins.
		StopSendMethod("冷蔵庫アップ");
		GetUpScreen.OnUpScreenName("LockInput");
		StartCoroutine(GetStageTextSend(texttag));
	}
	
	public void OnLockInputOK () {
		AudioController.Play("タップ");
		//文字列のクリア
		StopSendMethod("鍵アップ(ドアサイン未確認)");
		StopSendMethod("鍵アップ(ドアサイン確認)");
		StopSendMethod("鍵開く");
		StopSendMethod("鍵開かない");
		
		// Exact string comparison with the input's value. Any other value, including an empty one,
		// takes the failure branch.
		if (upobj.lock_input.value == "コーヒー") {
			Session.SetBoolean("冷蔵庫ロック解除", true);
			
			GetTextWindow.OnTextWindowObjClose();
			GetStageGroup.IsObjColl = true;
			GetTextWindow.IsUICollid = true;
			
			StartCoroutine(ISuccess());
		} else {
			GetTextWindow.IsUICollid = true;
			StartCoroutine(IFaild());
		}
	}
	
	IEnumerator ISuccess () {
		AudioController.Play("箱開ける音");
		upobj.coffeecan.SetActive(true);
		upobj.lock_open.SetActive(true);
		// The short waits stage the reveal. The open lock shows first. After 0.15 s the lock stops
		// taking taps, the closed door takes them again and the view returns to the fridge. After
		// another 0.05 s the open fridge appears.
		yield return new WaitForSeconds(0.15f);
		upobj.refrige_lock.collider2D.enabled = false;
		upobj.refrige_close.collider2D.enabled = true;
		GetUpScreen.OnUpScreenName("Refrigerator");
		yield return new WaitForSeconds(0.05f);
		upobj.refrige_open.SetActive(true);
		yield return StartCoroutine(GetCommonTextSend("鍵開く"));
	}
	
	IEnumerator IFaild () {
		yield return StartCoroutine(GetCommonTextSend("鍵開かない"));
	}
	
	
	public void OnCoffeeCan () {
		// This flag ends UpRefrigeratorOpen's special hint and keeps the resonance at half
		// strength.
		Session.SetBoolean("缶コーヒーゲット", true);
		upobj.coffeecan.SetActive(false);
		GetItem.OnItemGetTwoString("アイテム(コーヒー)", "CoffeeCan");
		GetUpScreen.OnUpScreenName("CoffeeCan");
		
		StopSendMethod("何かある");
		StartCoroutine(GetStageTextSend("缶コーヒーゲット"));
	}
	
	public void OnCoffeeCanTop () {
		AudioController.Play("タップ");
		GetUpScreen.OnUpScreenName("CoffeeCanTop");
		// The lid's visible state chooses which text is shown.
		if (upobj.canlid_close.activeSelf) {
			StartCoroutine(GetStageTextSend("缶コーヒートップアップ1"));
		} else {
			StartCoroutine(GetStageTextSend("缶コーヒートップアップ2_1"));
		}
	}
	
	public void OnCanLidClose () {
		upobj.canlid_close.SetActive(false);
		upobj.canlid_open.SetActive(true);
		// The flag switches the can-opener texts to their "(缶確認)" variants.
		if (!Session.GetBoolean("缶確認")) Session.SetBoolean("缶確認", true);
		StopSendMethod("缶コーヒートップアップ1");
		StartCoroutine(ICanLidClose());
	}
	IEnumerator ICanLidClose () {
		yield return StartCoroutine(GetStageTextSend("缶コーヒートップアップ2_0"));
		// The text ran with UI collision on, so collision is turned back off once it ends.
		GetTextWindow.IsUICollid = false;
	}
	
	public void OnCanLidOpen () {
		// Taps are ignored until the can-opener item is held.
		if (!Session.GetBoolean("アイテム(缶切り)")) return;
		GetTextWindow.IsUICollid = true;
		
		upobj.canlid_open.SetActive(false);
		StopSendMethod("缶コーヒートップアップ2_1");
		StartCoroutine(ICanLidOpen());
	}
	IEnumerator ICanLidOpen () {
		AudioController.Play("箱開ける音");
		// A brief pause after the opening sound before the clear sequence starts.
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(IStageClear());
	}
}
