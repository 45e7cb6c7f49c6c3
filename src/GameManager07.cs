/*
 * Runs one stage through a chain of session flags. Init finds the up-screen objects and fills the
 * arrow and tap-count lists, and IFade hands control to the start event. Tap handlers then move
 * the stage forward: amulets collected in OnAmulets are spent in OnGhostHands, holding the glass
 * item gates OnFrontStand, and OnFrontStand and OnDish set the flags that let Check compare the
 * three clock hands with answers. A match runs ISuccess and then IStageClear. Text coroutines are
 * stored by key in textsend so that a later tap can stop them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager07 : BaseGameManager {

	[System.Serializable]
	public struct Obj {
		public GameObject amulets;
	}
	
	[System.Serializable]
	struct UpObj {
		public GameObject glass;
		public GameObject clock_open;
		public TweenAlpha ghost_hands;
		public List<TweenAlpha> hands;
		public List<UI2DSprite> arrow;
	}
	/// <summary>
	/// obj is set in the inspector, while upobj is filled at runtime by Init.
	/// </summary>
	[SerializeField] Obj obj;
	UpObj upobj;
	/// <summary>
	/// Clock-hand angles in 30° steps. A hand's tap count indexes this array, so 12 steps make one
	/// full turn.
	/// </summary>
	float[] rotes = new float[] {
		0f, 30f, 60f, 90f, 120f, 150f, 180f,
	   	210f, 240f, 270f, 300f, 330f
	};
	/// <summary>
	/// Target step for each hand in red, green, yellow order. Through rotes these steps are 30°,
	/// 120° and 210°.
	/// </summary>
	int[] answers = new int[] { 1, 4, 7 };
	/// <summary>
	/// Current step for each hand, in the same order as upobj.arrow. Init adds one zero per arrow,
	/// so Check must not run before Init.
	/// </summary>
	List<int> tapcount = new List<int>();
	
	[ContextMenu("Cache")]	
	void Cache () {
		base.Cache();
	}
	
	protected override IEnumerator Init () {
		GetStageGroup.SetLocation("2F");
		GetStageGroup.ActiveStage("2F 廊下");
		GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);
		GetUpScreen.ElevatorButtonActive("1F", "2F", "3F", "4F", "5F");
		
		upobj.glass = UpScreenGroup.GetUpObject("Glass");
		upobj.clock_open = UpScreenGroup.GetUpObject("ClockOpen");
		upobj.ghost_hands = UpScreenGroup.GetUpObject("GhostHands").GetComponent<TweenAlpha>();

		// This order fixes the ids 0, 1 and 2 that OnClockRed, OnClockGreen and OnClockYellow pass
		// to Check, and it must match the order of answers.
		string[] arrows = new string[] { "Red", "Green", "Yellow" };
		upobj.arrow = new List<UI2DSprite>();
		for (int i = 0; i < arrows.Length; i++) {
			string _tag = PublicMethod.StringBuild("Clock", arrows[i]);
			upobj.arrow.Add(UpScreenGroup.GetUpObject(_tag).GetComponent<UI2DSprite>());
			tapcount.Add(0);
		}
		
		upobj.hands = new List<TweenAlpha>();
		for (int i = 1; i <= 5; i++) {
			// The suffix is two digits, so i = 1 gives Hand01, and the loop runs through Hand05.
			string _tag = "Hand" + i.ToString("d2");
			upobj.hands.Add(UpScreenGroup.GetUpObject(_tag).GetComponent<TweenAlpha>());
		}
		
		DollActive("体", "左腕", "右腕", "右足", "左足", "頭");
		
		yield return null;
	}
	
	protected override IEnumerator IFade () {
		// The toolbar stays hidden through the fade and the start text, and IEventStrat brings it
		// back once that text ends.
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
		GetUpScreen.OnUpScreenName("Clock");
		// IStageClearEnd is passed as the end method. Object collision and the clear event start
		// only after the text coroutine finishes.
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
		// Resonance is full strength at this location, half at the next one, and off anywhere
		// else.
		if (GetStageGroup.Location.Contains("501号室 出入口")) {
			GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1f);
		} else if (GetStageGroup.Location.Contains("501号室 部屋")) {
			GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
		} else {
			GetItem.ResonanceLight.Stop();
		}
	}
	
	protected override void OnRoomOut () {
		base.OnRoomOut();
		GetItem.ResonanceLight.Stop();
	}
	
	public override void OnItem (ItemBox itembox) {
		// Stores the item's frame state under its name. Item gates such as the ones in
		// OnFrontStand and OnGhostHands read these booleans back.
		Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
	}
	
	public override void ItemUpScreen (ItemBox itembox) {
		base.ItemUpScreen(itembox);
		if (itembox.ItemName.Contains("虫眼鏡")) {
    		StartCoroutine(GetStageTextSend("虫眼鏡アップ"));
    	}
    	else if (itembox.ItemName.Contains("御札")) {
    		string texttag = Session.GetBoolean("ベッド確認") ? "御札アップ(ベッド確認)" : "御札アップ(ベッド未確認)";
    		StartCoroutine(GetStageTextSend(texttag));
    	}
	}
	
	public override void UpFrontStand () {
		
		AudioController.Play("タップ");
		GetUpScreen.OnUpScreenName("FrontStand");
		// The coroutine is registered under this key so that OnFrontStand can stop it with
		// StopSendMethod before it starts its own text.
		AddTextSend("フロントスタンドアップ", GetStageTextSend("フロントスタンドアップ"));
		StartCoroutine(textsend["フロントスタンドアップ"]);
	}
	
	public void OnFrontStand () {
		// Requires the glass item. The flag set here is one of the two that let Check test for a
		// solution.
		if (!Session.GetBoolean("アイテム(虫眼鏡)")) return;
		if (!Session.GetBoolean("O文字確認")) Session.SetBoolean("O文字確認", true);
		GetUpScreen.OnUpScreenName("FrontStandZoom");
		AudioController.Play("タップ");
		StopSendMethod("フロントスタンドアップ");
		string texttag = Session.GetBoolean("時計確認") ? "O文字アップ(時計確認)" : "O文字アップ(時計未確認)";
		StartCoroutine(GetStageTextSend(texttag));
	}
	
	public void OnDish () {
		AudioController.Play("タップ");
		if (!Session.GetBoolean("ディッシュ確認")) Session.SetBoolean("ディッシュ確認", true);
		GetUpScreen.OnUpScreenName("Dish");
		StartCoroutine(GetStageTextSend("料理アップ"));
	}
	
	public override void UpUnderBed () {
		// Applies only in this room and only before the glass is taken; everywhere else the base
		// under-bed behaviour runs.
		if (GetStageGroup.Location.Contains("504号室 部屋") && !Session.GetBoolean("虫眼鏡ゲット", false)) {
			AudioController.Play("タップ");
			if (!Session.GetBoolean("ベッド確認")) Session.SetBoolean("ベッド確認", true);
			GetUpScreen.OnUpScreenName("UnderBedSt7");
			string texttag = Session.GetBoolean("御札使用") ? "ベッドアップ(御札使用後)" : "ベッドアップ";
			StartCoroutine(GetStageTextSend(texttag));
		} else {
			base.UpUnderBed();
		}
	}
	
	public void OnAmulets () {
		if (!Session.GetBoolean("御札ゲット")) Session.SetBoolean("御札ゲット", true);
		GetItem.OnItemGetTwoString("アイテム(御札)", "Amulets");
		GetUpScreen.OnUpScreenName("Amulets");
		// Hides the scene amulets so they can be picked up only once.
		obj.amulets.SetActive(false);
		StartCoroutine(IGetAmulets());
	}
	IEnumerator IGetAmulets () {
		string suffix = Session.GetBoolean("ベッド確認") ? "(ベッド確認)" : string.Empty;
		string texttag = PublicMethod.StringBuild("御札ゲット", suffix);
		yield return StartCoroutine(GetStageTextSend(texttag, isend_uicoll:true));
		// The text ran with UI collision on, so collision is turned back off once it ends.
		GetTextWindow.IsUICollid = false;
	}
	
	public void OnGhostHands () {
		if (!Session.GetBoolean("アイテム(御札)")) return;
		AudioController.Play("st1・st7幽霊退治");
		GetItem.ItemUsed("アイテム(御札)");
		GetTextWindow.IsUICollid = true;
		Session.SetBoolean("御札使用", true);
		// Stopping the hand tweens freezes them before the ghost fade plays. When the fade
		// finishes, IGhostDelete shows the post-use text and hides the ghost.
		upobj.hands.ForEach(hand => hand.enabled = false);
		GetTextWindow.TextWindowClose(true, false);
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
		upobj.ghost_hands.SetOnFinished(() => StartCoroutine(IGhostDelete()));
		upobj.ghost_hands.Play();
	}
	IEnumerator IGhostDelete () {
		yield return StartCoroutine(GetStageTextSend("ベッドアップ(御札使用後)"));
		MyExtention.SetActive(upobj.ghost_hands, false);
	}
	
	public void OnGlass () {
		if (!Session.GetBoolean("御札使用", true)) return;
		if (!Session.GetBoolean("虫眼鏡ゲット")) Session.SetBoolean("虫眼鏡ゲット", true);
		GetItem.OnItemGetTwoString("アイテム(虫眼鏡)", "Glass");
		GetUpScreen.OnUpScreenName("Glass");
		upobj.glass.SetActive(false);
		StartCoroutine(IGetGlass());
	}
	IEnumerator IGetGlass () {
		yield return StartCoroutine(GetStageTextSend("虫眼鏡ゲット", isend_uicoll:true));
		GetTextWindow.IsUICollid = false;
	}
	
	public void OnClock () {
		GetUpScreen.OnUpScreenName("Clock");
		StartCoroutine(GetStageTextSend("時計アップ"));
	}
	
	public void OnClockRed () {
		Check(0);
	}
	
	public void OnClockGreen () {
		Check(1);
	}
	
	public void OnClockYellow () {
		Check(2);
	}
	
	void Check (int id) {
		for (int i = 0; i < upobj.arrow.Count; i++) {
			// Draws the tapped hand above the others, at depth 1 against 0.
			upobj.arrow[i].depth = i == id ? 1 : 0;
		}
		AudioController.Play("st7時計の針");
		// The step wraps around: from 11 (330°) it goes to 0, and from 3 it goes to 4, giving
		// -120°. The angle is negated so the hands turn clockwise.
		int next = tapcount[id] >= rotes.Length - 1 ? 0 : tapcount[id] + 1;
		upobj.arrow[id].cachedTransform.localRotation = Quaternion.Euler(0f, 0f, -rotes[next]);
		tapcount[id] = next;
		
		// Hands still turn before either flag is set, but no solution is tested until at least one
		// of them is.
		if (!Session.GetBoolean("O文字確認") && !Session.GetBoolean("ディッシュ確認")) return;
		
		bool solved = true;
		// All three hands must match. For example, red tapped once, green 4 times and yellow 7
		// times solves it, as does any of those counts plus a multiple of 12.
		for (int i = 0; i < tapcount.Count && i < answers.Length; i++) {
			solved &= tapcount[i] == answers[i];
			if (!solved) break;
		}
		if (solved) {
			for (int i = 0; i < upobj.arrow.Count; i++) {
				// Fixes the final stacking order: red above green above yellow, at depths 2, 1 and
				// 0.
				upobj.arrow[i].depth = 2 - i;
			}
			StartCoroutine(ISuccess());
		}
	}
	
	IEnumerator ISuccess () {
		AudioController.Play("箱開ける音");
		yield return StartCoroutine(GetCommonTextSend("鍵開く", isend_uicoll:true));
		// The open clock appears only after the shared unlock text ends, and the stage clear
		// follows.
		upobj.clock_open.SetActive(true);
		StartCoroutine(IStageClear());
	}
	
}
