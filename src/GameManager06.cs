/*
 * Runs the 4F stage as a chain of scripted scenes around a countdown. After the opening text and a
 * fade to the 401 bathroom, the first arrival at the 401 entrance plays IYumeAppearance, which
 * moves the player across floors and then starts ITimerStart. ITimerStart ticks TimeLimit down
 * once per second, pauses while the menu is open, and turns the label red at half time. If the
 * player reaches the 204 bathroom while IsTimer is true, OnStageMoveed ends the countdown and
 * starts the arrival, recollection and resonance-light chain, and tapping the light calls
 * IStageClear. If time runs out, IGameOver plays instead, and OnRetry restarts the countdown from
 * full time. Progress is shared through IsTimer, TimeLimit and the Session flags "トイレ終了",
 * "タイマースタート" and "みそら助ける".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System;
using Game.UI;

public partial class GameManager06 : BaseGameManager
{
	/// <summary>
	/// タイマーが起動しているか
	/// </summary>
	public bool IsTimer
	{
		// True only while the countdown loop in ITimerStart runs. OnStageMoveed reads it to tell
		// an arrival in time from a later visit.
		get; private set;
	}

	/// <summary>
	/// 制限時間
	/// </summary>
	public double TimeLimit
	{
		// Remaining seconds. ITimerStart lowers it, and both Init and the game-over branch reset
		// it to timelimit.
		get; private set;
	}

	#region フィールド変数
	[SerializeField] private Obj obj;
	private UpObj upobj;

	[SerializeField] private UILabel timer_label; //制限時間表示用のテキスト
	[SerializeField] private GameObject game_over;
	[SerializeField] private TweenAlpha gameover_button; 
	/// <summary>
	/// The starting time and also the reference for the half-time check. With 60, the label turns
	/// red once TimeLimit is 30 or less.
	/// </summary>
	[SerializeField] private double timelimit = 60.0f; //制限時間
	/// <summary>
	/// Captured in Init so the game-over branch can undo the red label before a retry.
	/// </summary>
	private Color timer_color; //制限時間表示の元の色
	#endregion

	[ContextMenu("Cache")]
	void Cache()
	{
		base.Cache();
	}

	protected override IEnumerator Init()
	{
		GetStageGroup.SetLocation("4F");
		GetStageGroup.ActiveStage("4F 廊下");
		GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);

		GetUpScreen.ElevatorButtonActive("1F", "2F", "3F", "4F");

		//人形の体が全て無ければ動かないようにする
		DollActive("体", "左腕", "右腕", "右足");

		TimeLimit = timelimit;
		timer_color = timer_label.color;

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

		StartCoroutine(IEventStrat());
	}

	private IEnumerator IEventStrat()
	{
		yield return StartCoroutine(GetStageTextSend("ステージ開始イベント"));

		GetStageGroup.IsObjColl = true;
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		// The move to the 401 bathroom is passed as the fade's callback rather than run after the
		// fade returns.
		yield return StartCoroutine(GetFade.TransFade(0.5f, () => { 
			GetStageGroup.SetLocation("401");
			GetStageGroup.ActiveStage("401号室 ユニットバス");
		}
		, Color.black, 1f));
		yield return StartCoroutine(GetStageTextSend("トイレ終了"));

		// The toolbar is reinitialised, then only its bottom section is enabled.
		GetUI.GetToolBar.Init();
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);
	}

	private IEnumerator IStageClear()
	{
		//ツールボタンを押せなくする
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		GetUpScreen.OnUpScreenName("DollHead");
		yield return StartCoroutine(GetStageTextSend("ステージクリア"
			, isend_uicoll: true
			, endmetod: IStageClearEnd
			));

		GetStageGroup.IsObjColl = true;
		GetStageClear.EventStart();
	}

	//BGMを停止するIEnumeratorに差し替える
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

		//401号室への出入りとき && トイレを終了していなければ
		if (GetStageGroup.Location.Contains("401号室 出入口") && !Session.GetBoolean("トイレ終了")) {
			Session.SetBoolean("トイレ終了", true);
			GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

			AudioController.PlayMusic("ステージBGM");
			StartCoroutine(IYumeAppearance());
		}
		//204号室に入ったとき
		else if (IsTimer && GetStageGroup.Location.Contains("204号室 ユニットバス")) {
			AudioController.StopMusic();

			timer_label.SetActive(false);
			GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

			Session.SetBoolean("みそら助ける", true);
			Session.SetBoolean("タイマースタート", false);
			IsTimer = false;
			GetStageGroup.IsObjColl = true;
			StartCoroutine(IArrivalEvent());
		}


		// This runs apart from the branch above: intensity 1 at the 204 entrance, 0.5 in the 204
		// bathroom, and stopped elsewhere.
		if (GetStageGroup.Location.Contains("204号室 出入口")) {
			GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1);
		}
		else if (GetStageGroup.Location.Contains("204号室 ユニットバス")) {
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
		Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
	}

	public override void ItemUpScreen(ItemBox itembox)
	{
		//夢のイベントが終わっていれば
		if (Session.GetBoolean("みそら助ける")) {
			base.ItemUpScreen(itembox);
		}
		else if (itembox.ItemName.Contains("袋")) {
			StartCoroutine(GetStageTextSend("袋アップ"));
		}
	}

	#region 夢のイベント
	private IEnumerator IYumeAppearance()
	{
		List<TextData.Data.Content.Line> data = GetStageText.GetText("ゆめ登場");
		data[4].LinestartAction = () => {
			AudioController.StopMusic(0.25f);
		};
		yield return StartCoroutine(GetStageTextSend(data));


		GetStageGroup.IsObjColl = true;
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
		yield return StartCoroutine(GetFade.TransFade(0.5f, () => { 
			GetStageGroup.SetLocation("4F");
			GetStageGroup.ActiveStage("4F 廊下");
		}
		, Color.black, 1f));

		data = GetStageText.GetText("クリス待ちぼうけ");
		data[4].ClickEvent = IMisoraEscape;

		yield return StartCoroutine(GetStageTextSend(data));

		GetStageGroup.IsObjColl = true;
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		yield return StartCoroutine(GetFade.TransFade(0.25f, () => {
			GetStageGroup.SetLocation("2F");
			GetStageGroup.ActiveStage("204号室 ユニットバス");
		}
		, Color.black, 0.5f));

		yield return StartCoroutine(GetStageTextSend("少女とランデブー"));
		GetStageGroup.IsObjColl = true;
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		yield return StartCoroutine(GetFade.TransFade(0.25f, () => {
			GetStageGroup.SetLocation("4F");
			GetStageGroup.ActiveStage("4F エレベーター前");
		}
		, Color.black, 0.5f));

		// Started without yield, so this coroutine ends and the countdown runs on its own.
		StartCoroutine(ITimerStart());
	}

	private IEnumerator IMisoraEscape()
	{
		yield return StartCoroutine(GetFade.TransFade(0.25f, () => {
			GetStageGroup.SetLocation("4F");
			GetStageGroup.ActiveStage("4F エレベーター前");
		}
		, Color.black, 0f));

	}
	#endregion


	private IEnumerator ITimerStart()
	{
		// Set before the text plays; it is cleared again on arrival in OnStageMoveed or in the
		// game-over branch.
		Session.SetBoolean("タイマースタート", true);
		yield return StartCoroutine(GetStageTextSend("クリス走る"));

		GetUI.GetToolBar.GetBottom.IsRoomOutButton = false;
		GetUI.GetToolBar.Init();
		GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);

		AudioController.PlayMusic("st6制限時間");
		IsTimer = true;
		var gameover = false;

		PublicMethod.Acceleration();

		// The full limit is shown for one frame before the first tick.
		timer_label.text = TimeLimit.CountToMinutesTime();
		timer_label.SetActive(true);
		yield return null;

		//時間が尽きるまでループさせる
		while (IsTimer) {
			// IMenuApp waits for as long as the menu is open, so menu time never counts against
			// the limit.
			yield return StartCoroutine(IMenuApp());

			AudioController.Play("タイマー");

			//1秒経過させる
			TimeLimit -= 1;

			//0秒でループを終了
			if (TimeLimit <= 0f) {
				IsTimer = false;
				gameover = true;
				timer_label.text = "00:00";
			}
			else {
				timer_label.text = TimeLimit.CountToMinutesTime();
				yield return new WaitForSeconds(1);
			}

			//制限時間の半分を切っていれば
			if ((timelimit / 2.0f) >= TimeLimit) {
				if (timer_label.color != Color.red) {
					timer_label.color = Color.red;
				}
			}
		}

		timer_label.SetActive(false);

		// gameover is set only by reaching zero, so when the loop ends through arrival, the label
		// is simply hidden.
		if (gameover) {
			//時間を初期化
			TimeLimit = timelimit;
			timer_label.color = timer_color;
			Session.SetBoolean("タイマースタート", false);

			GetStageGroup.IsObjColl = true;
			GetTextWindow.IsUICollid = true; //NGUIをタップできなくする

			StartCoroutine(IGameOver());
		}
	}

	private IEnumerator IMenuApp()
	{
		//メニューが開いている間にタイマーを停止する
		bool volue = false;
		// BGM is halved while the menu is open. The restore to full volume runs on exit even when
		// the menu was never open.
		while (GetUI.GetMenu.IsMenu) {
			if (!volue) {
				volue = false;
				AudioController.SetCategoryVolume("BGM", 0.5f);
			}

			yield return null;
		}

		AudioController.SetCategoryVolume("BGM", 1);
	}

	private IEnumerator IGameOver()
	{
		// The music fades out over 0.5 seconds before the search text plays.
		AudioController.StopMusic(0.5f);

		yield return StartCoroutine(GetStageTextSend("クリス探しまわる", isend_uicoll: true));

		GetStageGroup.IsObjColl = true;

		//バナーを非表示にする
		if (Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.BannerHide(string.Empty);
		}

		//黒い画面へフェード
		yield return StartCoroutine(GetFade.TransFade(0.25f, () => {
			GetElevator.SetFloorPanel(false);
			GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
			GetStageGroup.SetLocation("2F");
			GetStageGroup.ActiveStage("2F 廊下");
		}
		, Color.black, 0f));

		yield return new WaitForSeconds(0.3f);
		yield return StartCoroutine(GetFade.TransFade(0.25f, () => {
			GetStageGroup.SetLocation("204");
			GetStageGroup.ActiveStage("204号室 出入口");
		}
		, Color.black, 0f));
		yield return new WaitForSeconds(0.3f);

		yield return StartCoroutine(GetFade.TransFade(0.5f, () => { 
			game_over.SetActive(true); //ゲームオーバー画面を表示
		}
		, Color.black, 1f));

		AudioController.Play("st6首吊り軋む音");
		yield return StartCoroutine(GetStageTextSend("間に合わなかった", 0.05f));

		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
		GetStageGroup.IsObjColl = true;

		// The game-over button tween starts only after the final text and the input blocks.
		gameover_button.Play();
	}

	public void OnRetry()
	{
		AudioController.Play("タップ");
		StartCoroutine(IResetGame());
	}

	/// <summary>
	/// The game-over screen is hidden and the player returned to the 4F elevator view under a fade.
	/// The banner hidden in IGameOver is shown again, and the countdown restarts.
	/// </summary>
	private IEnumerator IResetGame()
	{
		yield return StartCoroutine(GetFade.TransFade(0.5f, () => { 
			game_over.SetActive(false); //ゲームオーバー画面を非表示
			GetStageGroup.SetLocation("4F");
			GetStageGroup.ActiveStage("4F エレベーター前");
		}	
		, Color.black, 0f));

		//バナーを表示させる
		if (Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.BannerShow("下段バナー");
		}

		StartCoroutine(ITimerStart());
	}

	private IEnumerator IArrivalEvent()
	{
		yield return StartCoroutine(GetStageTextSend("間に合った"));

		GetStageGroup.IsObjColl = true;
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
		yield return StartCoroutine(GetStageTextSend("問答"));


		GetStageGroup.IsObjColl = true;
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		yield return StartCoroutine(GetFade.TransFade(0.5f, () => {
			// The first face, the recollection panel and memory panel 0 are switched on under the
			// fade, ready for IRecollectionEvent.
			obj.chrisface[0].renderer.enabled = true;
			obj.recollection.SetActive(true);
			obj.memory[0].SetActive(true); //クリス記憶_1

		}
		, Color.black, 0));


		StartCoroutine(IRecollectionEvent());
	}


	private IEnumerator IRecollectionEvent()
	{
		List<TextData.Data.Content.Line> data = GetStageText.GetText("回想");
		data[2].LinestartAction = () => { 
			obj.chrisface[0].renderer.enabled = false;
			obj.chrisface[1].renderer.enabled = true;
		};

		data[3].LinestartAction = () => { 
			obj.chrisface[1].renderer.enabled = false;
			obj.chrisface[2].renderer.enabled = true;
		};

		data[3].ClickEvent = IMemory02;
		data[6].ClickEvent = IMemory03;
		data[9].ClickEvent = IMemory04;
		data[11].ClickEvent = IMemory05;
		data[12].ClickEvent = IMemory05_1;
		data[13].ClickEvent = IMemory06;

		yield return StartCoroutine(GetStageTextSend(data));

		GetStageGroup.IsObjColl = true;
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		yield return StartCoroutine(GetFade.TransFade(0.5f, () => {
			bgeffect.IsNoise = true;
			obj.recollection.SetActive(false);
		}
		, Color.black, 0));


		//クリスの真相
		yield return StartCoroutine(GetStageTextSend("クリスの真相"));

		GetStageGroup.IsObjColl = true;
		GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);

		yield return StartCoroutine(GetFade.TransFade(0.25f, ()=> {
			// The full doll set, now including "左足", is activated under this fade.
			DollActive("体", "左腕", "右腕", "右足", "左足");
			GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
		}
		, Color.black, 0f));

		// The existing note ties false to making the resonance light tappable. It is switched on
		// together with a light at intensity 0.5.
		GetStageGroup.IsObjColl = false; //共振光をタップできるようにする
		obj.resonance_light.SetActive(true);
		GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
	}

	private IEnumerator IMemory02()
	{
		yield return StartCoroutine(stagefade.ITransAction(() => { 
			// The transition is called with the current and next panels; IMemory03 and IMemory04
			// follow the same pattern with indices 1 to 2 and 2 to 3.
			ActiveChange(obj.memory[0], obj.memory[1]); 
		}
		, Color.black, 0.5f));
	}

	private IEnumerator IMemory03()
	{
		yield return StartCoroutine(stagefade.ITransAction(() => { 
			ActiveChange(obj.memory[1], obj.memory[2]); 
		}
		, Color.black, 0.5f));
	}

	private IEnumerator IMemory04()
	{
		yield return StartCoroutine(stagefade.ITransAction(() => { 
			ActiveChange(obj.memory[2], obj.memory[3]); 
		}
		, Color.black, 0.5f));
	}

	private IEnumerator IMemory05()
	{
		yield return StartCoroutine(stagefade.ITransAction(() => {
			bgeffect.IsNoise = false;
			obj.memory[3].SetActive(false);
		}
		, Color.black, 0.125f));

		// Panel 4 is switched on after the shorter 0.125 transition returns, not inside it.
		obj.memory[4].SetActive(true);
	}

	private IEnumerator IMemory05_1()
	{
		// The tween on panel 4's child is played in reverse.
		obj.memory[4].GetComponentInChildren<TweenAlpha>().PlayReverse();
		yield return null;
	}

	private IEnumerator IMemory06()
	{
		yield return StartCoroutine(stagefade.ITransAction(() => { 
			obj.memory[5].SetActive(true);
			bgeffect.IsNoise = false;
		}
		, Color.black, 0.5f));
	}

	public void OnResonanceLight()
	{
		// The light object is hidden and its effect stopped before the clear sequence starts, so
		// it cannot be tapped twice.
		obj.resonance_light.SetActive(false);
		GetItem.ResonanceLight.Stop();

		StartCoroutine(IStageClear());
	}

	[Serializable]
	public struct Obj
	{
		public GameObject recollection; //記憶を思い出した際に表示する用のパネル
		public List<SpriteRenderer> chrisface; //思い出した記憶のImage差し替え用
		public List<GameObject> memory;

		public GameObject resonance_light; //共振光設置
	}
}
