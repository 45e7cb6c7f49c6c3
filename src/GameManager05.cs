/*
 * Runs the 3F stage and its box puzzle with four rotating eye dials. Init gathers the up-screen
 * objects into upobj and gives each eye a tap count of zero. IFade blocks the toolbar, runs the
 * base fade, shows the banner and music, and starts the opening text. Two Session flags steer
 * play: "箱確認" picks an alternate text for the clear sheet, and "透明シートゲット" hides the sheet in the
 * refrigerator view and lets the dials count toward a solution. When every dial's index matches
 * answers, ISuccess swaps the closed box for the open one and runs the stage clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using Game.UI;

public partial class GameManager05 : BaseGameManager
{
	#region フィールド変数
	[SerializeField] private Obj obj;
	/// <summary>
	/// Filled only in Init, so every handler that reads it (refrigerator views and eye taps) relies
	/// on Init having run first.
	/// </summary>
	private UpObj upobj;
	/// <summary>
	/// Z-axis angles in degrees, indexed by a dial's current position in tapcount.
	/// </summary>
	private float[] rotes = {
		0, 90, 180, 270
	};
	/// <summary>
	/// Target position per eye as an index into rotes: eye 0 must sit at index 2 (180 degrees), eye
	/// 1 at 1 (90), eye 2 at 0 (0) and eye 3 at 3 (270).
	/// </summary>
	private int[] answers = {
		2, 1, 0, 3
	};
	/// <summary>
	/// Current dial position per eye, filled with zeros in Init.
	/// </summary>
	private List<int> tapcount = new List<int>();
	#endregion

	[ContextMenu("Cache")]
	void Cache()
	{
		base.Cache();
	}

	protected override IEnumerator Init()
	{
		GetStageGroup.SetLocation("3F");
		GetStageGroup.ActiveStage("3F 廊下");
		GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);

		GetUpScreen.ElevatorButtonActive("1F", "2F", "3F", "4F");

		upobj.clear_sheet = UpScreenGroup.GetUpObject("ClearSheet");
		upobj.dollboxs = new List<GameObject>();
		// Order matters: ISuccess hides index 0 as the closed box and shows index 1 as the open
		// box.
		upobj.dollboxs.Add(UpScreenGroup.GetUpObject("DollBoxClose"));
		upobj.dollboxs.Add(UpScreenGroup.GetUpObject("DollBoxOpen"));
		upobj.eyes = new List<Transform>();

		// This builds tags Eye01 to Eye04 and keeps one zeroed tapcount entry per eye. Check indexes
		// tapcount and upobj.eyes together, so both lists must keep the same length and order.
		for (int i = 1; i <= 4; i++) {
			string _tag = PublicMethod.StringBuild("Eye", i.ToString("d2"));
			upobj.eyes.Add(UpScreenGroup.GetUpObject(_tag).transform);
			tapcount.Add(0);
		}

		//人形の体が全て無ければ動かないようにする
		DollActive("体", "左腕", "右腕", "右足");

		yield return null;
	}

	protected override IEnumerator IFade()
	{
		//ツールボタンを押せなくする
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		yield return StartCoroutine(base.IFade());

		//バナーを表示させる
		if (Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
		}

		AudioController.PlayMusic("ステージBGM");

		// Started without yield, so IFade ends while the opening text is still playing.
		StartCoroutine(IEventStrat());
	}

	private IEnumerator IEventStrat()
	{
		yield return StartCoroutine(GetStageTextSend("ステージ開始イベント", isend_uicoll: true));

		//NGUIを表示してタップできるようにする
		GetTextWindow.IsUICollid = false;
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
	}

	private IEnumerator IStageClear()
	{
		//ツールボタンを押せなくする
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		GetUpScreen.OnUpScreenName("DollBox");
		// IStageClearEnd is passed as the end method, and it fades the music out over 0.25
		// seconds.
		yield return StartCoroutine(GetStageTextSend("ステージクリア", isend_uicoll: true, endmetod: IStageClearEnd));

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

		// Contains matching means any location string holding the phrase counts: full intensity 1
		// at the 404 entrance, 0.5 inside the room, and the light stops everywhere else.
		if (GetStageGroup.Location.Contains("404号室 出入口")) {
			GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1);
		}
		else if (GetStageGroup.Location.Contains("404号室 部屋")) {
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

	public override void OnItem(ItemBox itembox)
	{
		// Each item's frame state is stored in Session under the item's own name.
		Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
	}

	public override void ItemUpScreen(ItemBox itembox)
	{
		base.ItemUpScreen(itembox);

		if (itembox.ItemName.Contains("透明シート")) {
			// The line played depends on whether the box has already been examined through
			// OnDollBox.
			string _tag = (Session.GetBoolean("箱確認")) ? "箱確認後透明シートアップ" : "透明シートアップ";
			StartCoroutine(GetStageTextSend(_tag));
		}
	}

	public override void UpRefrigerator()
	{
		//透明シートを取っていなければ
		upobj.clear_sheet.SetActive(GetStageGroup.Location.Contains("401号室 出入口") && !Session.GetBoolean("透明シートゲット"));
		base.UpRefrigerator();
	}

	public override void UpRefrigeratorOpen()
	{
		// While the sheet is visible, opening the refrigerator stops the common refrigerator text
		// and plays this stage's line instead of running the base open.
		if (upobj.clear_sheet.activeSelf) {
			StopSendMethod("共通冷蔵庫アップ");
			StartCoroutine(GetStageTextSend("冷蔵庫開ける"));
		}
		else {
			base.UpRefrigeratorOpen();
		}
	}

	public void OnClearSheet()
	{
		if (!Session.GetBoolean("透明シートゲット")) {
			Session.SetBoolean("透明シートゲット", true);
		}

		// The item is given and the up screen switched before the text starts, so the dialogue
		// plays over the sheet view.
		GetItem.OnItemGetTwoString("アイテム(透明シート)", "ClearSheet");
		GetUpScreen.OnUpScreenName("ClearSheet");

		StartCoroutine(IGetClearSheet());
	}

	private IEnumerator IGetClearSheet()
	{
		string _tag = (Session.GetBoolean("箱確認")) ? "箱確認後透明シートゲット" : "透明シートゲット";
		yield return StartCoroutine(GetStageTextSend(_tag));
	}

	public void OnDollBox()
	{
		if (!Session.GetBoolean("箱確認")) {
			Session.SetBoolean("箱確認", true);
		}

		GetUpScreen.OnUpScreenName("DollBox");

		StartCoroutine(GetStageTextSend("箱アップ"));
	}

	#region Eye
	public void OnEye1()
	{
		Check(0);
	}

	public void OnEye2()
	{
		Check(1);
	}

	public void OnEye3()
	{
		Check(2);
	}

	public void OnEye4()
	{
		Check(3);
	}

	private void Check(int id)
	{
		// Each tap steps the dial one index through rotes and wraps from the last index back to 0,
		// so the sequence is 0,1,2,3,0. For example, at tapcount 3 the next tap sets tapcount to 0 and
		// the rotation to 0 degrees.
		int next = (tapcount[id] >= rotes.Length - 1) ? 0 : tapcount[id] + 1;
		// The rotation and the stored index both use next, so the visual and the count stay in
		// step.
		upobj.eyes[id].localRotation = Quaternion.Euler(0, 0, rotes[next]);
		tapcount[id] = next;

		// 箱のカギを取っていないのであれば、解除してもイベントを起こさない
		if (!Session.GetBoolean("透明シートゲット")) {
			return;
		}

		var isSuccess = true;
		// Both lengths bound the loop, so with four entries each all four dials are compared. For
		// example, tapcount 2,1,0,3 passes, while 2,1,1,3 stops at i = 2 and fails.
		for (int i = 0; (i < tapcount.Count && i < answers.Length); i++) {
			//全ての値が正解ならクリア
			isSuccess &= (tapcount[i] == answers[i]);
			if (!isSuccess) {
				break;
			}
		}

		//クリア
		if (isSuccess) {
			StartCoroutine(ISuccess());
			return;
		}
	}

	private IEnumerator ISuccess()
	{
		AudioController.Play("箱開ける音");
		yield return StartCoroutine(GetCommonTextSend("鍵開く", isend_uicoll: true));

		// The closed box is hidden before the open one is shown, and only after the unlock text
		// finishes.
		upobj.dollboxs[0].SetActive(false);
		upobj.dollboxs[1].SetActive(true);

		StartCoroutine(IStageClear());
	}
	#endregion

	[Serializable]
	private struct UpObj
	{
		public GameObject clear_sheet;
		public List<GameObject> dollboxs;
		public List<Transform> eyes;
	}
}
