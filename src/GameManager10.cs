/*
 * Runs one stage. Init puts the player in the 7F corridor, gives the bag and doll items, caches
 * up-screen objects, and reads a saved bad-end flag that decides which elevator buttons work.
 * After the fade, a start event plays and then the toolbar comes back. OnStageMoveed reads session
 * flags on each move. If the doll was placed before the pendant was found, reaching the 8F door
 * starts the bad ending. If the pendant is complete, the true ending starts instead. Otherwise,
 * resonance lights hint at nearby shards. The bad ending is a chain of coroutines that pauses
 * after showing the hand and the ground objects; the public YumeOsareta and GroundFinish resume
 * it, and it ends in Result, which saves the bad-end flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManager10 : BaseGameManager
{
  /// <summary>
  /// The code uses indexes 0, 1 and 2. For the bad ending, doors 1 and 2 fade. For the true ending,
  /// door 0 is hidden and door 1 is shown fully opaque.
  /// </summary>
  [SerializeField]
  List<GameObject> doors;
  /// <summary>
  /// BadEndStart hides index 0, and the restaurant event hides every entry.
  /// </summary>
  [SerializeField]
  List<GameObject> pendants;
  /// <summary>
  /// Scenes set this overlay's alpha to 1 for full black or 0.627451 for a lighter tint.
  /// IsBlackFilter only switches it on and off.
  /// </summary>
  [SerializeField]
  SpriteRenderer filter;
  [SerializeField]
  UILabel ghostlabel;
  [SerializeField]
  UILabel centerlabel;
  [SerializeField]
  GameObject itembox;
  [SerializeField]
  BadObj badobj;
  /// <summary>
  /// Groups the rooftop objects for the bad ending so the inspector can fill them in as one block.
  /// </summary>
  [Serializable]
  public struct BadObj
  {
    public GameObject doll;
    public GameObject akiphoto;
    public List<GameObject> chris_aki;
    public GameObject misora_yume;
    public List<TweenPosition> charas;
    public List<GameObject> misora_face;
    public GameObject ground;
    public GameObject yumehand;
    public GameObject result;
    public TweenAlpha buttons;
  }
  [SerializeField]
  TrueObj trueobj;
  /// <summary>
  /// Groups the objects for the true ending. OnStageMoveed also reads shades[0] and shades[1] to
  /// decide where shard hints play.
  /// </summary>
  [Serializable]
  public struct TrueObj
  {
    public List<GameObject> shades;
    public GameObject misora;
    public List<GameObject> misora_faces;
    public GameObject ghostsoul;
    public GameObject result;
    public TweenAlpha buttons;
    public List<GameObject> chara_clears;
  }
  /// <summary>
  /// This field is not serialized. Init fills it by name lookups from the up-screen group each time
  /// the stage starts.
  /// </summary>
  UpObj upobj;
  [Serializable]
  struct UpObj
  {
    public GameObject objdoll;
    public GameObject resonance;
    public List<GameObject> pendants;
  }
  /// <summary>
  /// Only switches the renderer on or off. The colour and alpha stay as the last SetColor call left
  /// them.
  /// </summary>
  public bool IsBlackFilter
  {
    get
    {
      return filter.enabled;
    }
    set
    {
      filter.enabled = value;
    }
  }
  /// <summary>
  /// Set once in Init from PlayerPrefs. Result writes the value that makes this true on later runs.
  /// </summary>
  public bool IsBadEnd
  {
    get;
    private set;
  }
  /// <summary>
  /// Result uses this flag so the ghost text fades in once and then out once before the result
  /// screen appears.
  /// </summary>
  bool isrepeat = false;
  /// <summary>
  /// Counts the pendant shards taken. OnPendantShard uses it to name each shard item and to choose
  /// its scene.
  /// </summary>
  int getcount = 0;

  [ContextMenu("Cache")]
  void Cache()
  {
    base.Cache();
  }

  protected override IEnumerator Init()
  {
    // The location must be set before ActiveStage so the named stage is looked up under 7F.
    GetStageGroup.SetLocation("7F");
    GetStageGroup.ActiveStage("7F 廊下");
    GetItem.OnItemGetTwoStringToSound("アイテム(袋)", "DollBag", false);
    GetItem.OnItemGetTwoStringToSound("アイテム(人形)", "ItemDoll", false);
    IsBlackFilter = false;
    // PlayerPrefs keeps this flag across app restarts. Session flags only last the current run.
    IsBadEnd = PlayerPrefs.GetInt("バッドエンド", 0) == 1;

    upobj.objdoll = UpScreenGroup.GetUpObject("ObjDoll");
    upobj.resonance = UpScreenGroup.GetUpObject("ResonanceLightSt10");
    upobj.pendants = new List<GameObject>();
    upobj.pendants.Add(UpScreenGroup.GetUpObject("Pendant1"));
    upobj.pendants.Add(UpScreenGroup.GetUpObject("Pendant2"));

    // Once a bad ending has been saved, every floor button works. Before that, only the 8F button
    // does.
    if (IsBadEnd)
    {
      GetUpScreen.ElevatorButtonActive("1F",
                                       "2F",
                                       "3F",
                                       "4F",
                                       "5F",
                                       "6F",
                                       "7F",
                                       "8F");
    }
    else
    {
      GetUpScreen.ElevatorButtonActive("8F");
    }

    DollActive();
    yield return null;
  }
  /// <summary>
  /// The toolbar stays off until the fade ends. The start event is launched without waiting, so
  /// IFade returns while the text is still running.
  /// </summary>
  protected override IEnumerator IFade()
  {
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    yield return StartCoroutine(base.IFade());

    if (Singleton<AdManager>.Instance != null)
    {
      Singleton<AdManager>.Instance.BannerShow("下段バナー");
    }
    StartCoroutine(IEventStrat());
  }
  IEnumerator IEventStrat()
  {
    yield return StartCoroutine(GetStageTextSend("ステージ開始イベント", 0.035f));
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
  }

  /// <summary>
  /// Object collision stays off until the clear text and its IStageClearEnd callback have run, and
  /// only then does the clear sequence begin.
  /// </summary>
  IEnumerator IStageClear()
  {
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    GetUpScreen.OnUpScreenName("DressBag");
    yield return StartCoroutine(GetStageTextSend("ステージクリア", 0.035f, true, null, IStageClearEnd));
    GetStageGroup.IsObjColl = true;
    GetStageClear.EventStart();
  }
  IEnumerator IStageClearEnd()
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
    // The elevator-lobby event plays once per session, because the flag is set before the
    // coroutine starts.
    if (!Session.GetBoolean("共通エレベーター前", false) &&
        GetStageGroup.Location.Contains("7F エレベーター前"))
    {
      Session.SetBoolean("共通エレベーター前", true);
      GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
      StartCoroutine(ICommonElevator1());
    }
    // ペンダントゲット splits the routing. Without it, only the bad-end trigger is checked. With it, only
    // the true-end trigger and the shard hints are checked.
    if (!Session.GetBoolean("ペンダントゲット", false))
    {
      if (GetStageGroup.Location.Contains("8F 扉前") &&
          Session.GetBoolean("人形置いた", false))
      {
        doors[1].GetComponent<TweenAlpha>().Play();
        doors[2].GetComponent<TweenAlpha>().Play();
        StartCoroutine(BadEndStart());
      }
    }
    else
    {
      if (GetStageGroup.Location.Contains("8F 扉前") &&
          Session.GetBoolean("ペンダント完成", false))
      {
        doors[0].SetActive(false);
        doors[1].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
        doors[1].SetActive(true);
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
        StartCoroutine(TrueEndStart());
      }
      else
      {
        // Each hint plays at strength 1 in the room next to a shard and 0.5 one room away. For
        // example, while shades[0] is active, the 301 entrance gives 1 and the 301 room gives 0.5.
        if (trueobj.shades[0].activeSelf)
        {
          if (GetStageGroup.Location.Contains("301号室 出入口"))
          {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1);
          }
          else if (GetStageGroup.Location.Contains("301号室 部屋"))
          {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
          }
        }
        // The refrigerator hint stops once OnPendantShard sets 冷蔵庫の中 for the shard found there.
        if (!Session.GetBoolean("冷蔵庫の中", false))
        {
          if (GetStageGroup.Location.MultipleContains("502号室 ユニットバス", "502号室 部屋"))
          {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1);
          }
          else if (GetStageGroup.Location.Contains("502号室 出入口"))
          {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
          }
        }
        if (trueobj.shades[1].activeSelf)
        {
          if (GetStageGroup.Location.Contains("704号室 出入口"))
          {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 1);
          }
          else if (GetStageGroup.Location.Contains("704号室 ユニットバス"))
          {
            GetItem.ResonanceLight.Play(DollResonance.ColorType.Bag, 0.5f);
          }
        }
      }
    }
  }
  public override void OnElevatorButton()
  {
    // On 8F, until a bad ending has been saved, pressing the call button only shows text and the
    // base elevator is never reached.
    if (floor == "8F" && !IsBadEnd)
    {
      StartCoroutine(GetStageTextSend("エレベーターボタン", 0.035f));
    }
    else
    {
      base.OnElevatorButton();
    }
  }
  public override void OnElevatorFloorButton(string floortag)
  {
    // On 8F, pressing any floor button only shows text. When 8F is chosen from another floor, the
    // button set is reset by a call with no floors.
    if (floor == "8F")
    {
      StartCoroutine(GetStageTextSend("エレベーターボタン押せない", 0.035f));
    }
    else
    {
      base.OnElevatorFloorButton(floortag);
      if (floortag == "8F")
      {
        GetUpScreen.ElevatorButtonActive();
      }
    }
  }
  IEnumerator ICommonElevator1()
  {
    yield return StartCoroutine(GetStageTextSend("エレベーターに気づく", 0.035f, true));
    // Runs after the text ends so the player can touch the scene again. ICommonElevator2 does the
    // same but restores only the top toolbar.
    GetTextWindow.IsUICollid = false;
    GetStageGroup.IsObjColl = false;
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.All);
  }
  public override void OnElevator()
  {
    base.OnElevator();
    if (!Session.GetBoolean("共通エレベーター中", false))
    {
      Session.SetBoolean("共通エレベーター中", true);
      GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
      StartCoroutine(ICommonElevator2());
    }
  }
  IEnumerator ICommonElevator2()
  {
    yield return StartCoroutine(GetStageTextSend("エレベーターの中ガラス", 0.035f, true));
    GetTextWindow.IsUICollid = false;
    GetStageGroup.IsObjColl = false;
    GetUI.GetToolBar.IsToolBarActive(ToolBar.Type.Top);
  }

  /// <summary>
  /// Stops any shard hint light when leaving a room, so it does not carry into the next room.
  /// </summary>
  protected override void OnRoomOut()
  {
    base.OnRoomOut();
    GetItem.ResonanceLight.Stop();
  }

  /// <summary>
  /// Replaces the base behaviour completely. It stores the item's frame state in Session under the
  /// item name, which other code reads back, such as the アイテム(人形) check in OnDollStand.
  /// </summary>
  public override void OnItem(ItemBox itembox)
  {
    Session.SetBoolean(itembox.ItemName, itembox.IsActiveFrame);
  }

  public override void ItemUpScreen(ItemBox itembox)
  {
    base.ItemUpScreen(itembox);
    // The checks run in order, so any name containing 人形 matches here first.
    if (itembox.ItemName.Contains("人形"))
    {
      StartCoroutine(GetCommonTextSend("人形揃う", 0.035f));
    }
    else if (itembox.ItemName.Contains("アイテム(ペンダント1)"))
    {
      StartCoroutine(GetTrueEndTextSend("ペンダントアップ", 0.035f));
    }
    else if (itembox.ItemName.Contains("アイテム(ペンダント2)"))
    {
      StartCoroutine(GetTrueEndTextSend("ペンダントアップ完成", 0.035f));
    }
    else if (itembox.ItemName.Contains("四葉のクローバー"))
    {
      StartCoroutine(GetTrueEndTextSend("ペンダントの欠片アップ", 0.035f));
    }
  }
  public override void UpRooftopDollStand()
  {
    // Once the doll is placed, tapping the stand does nothing.
    if (!Session.GetBoolean("人形置いた", false))
    {
      AudioController.Play("タップ");
      GetUpScreen.OnUpScreenName("RooftopDollStand");
      StartCoroutine(GetBadEndTextSend("人形台座", 0.035f));
    }
  }

  public void OnDollStand()
  {
    // Needs the doll item. Setting 人形置いた here arms the bad-end trigger in OnStageMoveed for as
    // long as ペンダントゲット is still false.
    if (Session.GetBoolean("アイテム(人形)", false))
    {
      Session.SetBoolean("人形置いた", true);
      GetItem.ItemUsed("アイテム(人形)");
      badobj.doll.SetActive(true);
      ActiveChange(doors[0], doors[2]);
      upobj.objdoll.SetActive(true);
      StartCoroutine(GetBadEndTextSend("人形置く", 0.035f));
    }
  }

  IEnumerator BadEndStart()
  {
    // The clear is logged with the next scene id, without waiting for the server.
    PririVan.PostData clearstage = new PririVan.PostData("clearstage", SceneManager.NowSceneID + 1);
    StartCoroutine(PririVan.DataTransmission.LogToServer(false, clearstage));
    yield return StartCoroutine(GetBadEndTextSend("屋上扉前", 0.035f));
    GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
    GetStageGroup.IsObjColl = true;
    // The action runs while the screen is fully black, so the jump to the rooftop is never seen.
    yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
    {
      IsBlackFilter = true;
      bgeffect.IsNoise = false;
      GetStageGroup.SetLocation("屋上");
      GetStageGroup.ActiveStage("屋上 外");
    }, Color.black, 1));
    yield return StartCoroutine(GetBadEndTextSend("屋上イベント1", 0.035f));
    yield return StartCoroutine(IAkiFadein());
    yield return StartCoroutine(GetBadEndTextSend("あき登場", 0.035f));

    // Assigning to data[1] and later data[5] requires those text blocks to have at least 2 and 6
    // lines. Each action runs when its line starts.
    List<TextData.Data.Content.Line> data = GetCommonText.GetText(1, "屋上イベント2");
    data[1].LinestartAction = () =>
    {
      pendants[0].SetActive(false);
      IsBlackFilter = false;
      badobj.akiphoto.renderer.enabled = false;
    };
    yield return StartCoroutine(GetBadEndTextSend(data));
    yield return StartCoroutine(GetBadEndTextSend("屋上イベント3", 0.035f));
    yield return StartCoroutine(IAkiChrisEvent());

    data = GetCommonText.GetText(1, "クリスの最後");
    data[5].LinestartAction = () =>
    {
      ActiveChange(badobj.chris_aki[0], badobj.chris_aki[1]);
      // This nested fade is started but not awaited, so it plays while the remaining lines
      // continue.
      StartCoroutine(stagefade.ITransAction(() =>
      {
        MyExtention.SetColor(filter, 1f);
        IsBlackFilter = true;
        badobj.chris_aki[1].SetActive(false);
      }, Color.black, 1));
    };
    yield return StartCoroutine(GetBadEndTextSend(data));
    yield return StartCoroutine(GetBadEndTextSend("ブラックアウト", 0.035f));
    // Alpha 0.627451 gives a lighter tint than the full black set just before.
    yield return StartCoroutine(stagefade.ITransAction(() =>
    {
      MyExtention.SetColor(filter, 0.627451f);
      IsBlackFilter = true;
      badobj.misora_yume.SetActive(true);
    }, Color.black, 1));
    data = GetCommonText.GetText(1, "屋上イベント4");
    data[1].LinestartAction = () =>
    {
      ActiveChange(badobj.misora_face[0], badobj.misora_face[1]);
      for (int i = 0; i < badobj.charas.Count; i++)
      {
        badobj.charas[i].PlayForward();
      }
    };
    yield return StartCoroutine(GetBadEndTextSend(data));

    yield return StartCoroutine(stagefade.ITransAction(() =>
    {
      MyExtention.SetColor(filter, 1f);
      IsBlackFilter = true;
      badobj.misora_yume.SetActive(false);
    }, Color.black, 0.15f));
    // The sequence stops here until YumeOsareta is called.
    badobj.yumehand.SetActive(true);
  }
  public void YumeOsareta()
  {
    // Hiding the hand first means it can only be triggered once.
    badobj.yumehand.SetActive(false);
    AudioController.Play("st10ゆめに押される音");
    StartCoroutine(IYumeOsareta());
  }

  IEnumerator IYumeOsareta()
  {
    yield return new WaitForSeconds(0.15f);
    MyExtention.SetLabel(centerlabel, true, "えっ…", Color.red);
    yield return new WaitForSeconds(0.15f);
    // Shows the ground object. The sequence waits for GroundFinish to continue.
    badobj.ground.SetActive(true);
  }

  public void GroundFinish()
  {
    AudioController.Play("st10地面にぶつかる音");
    MyExtention.SetLabel(centerlabel, false);
    badobj.ground.SetActive(false);
    StartCoroutine(IEpilogue());
  }

  IEnumerator IEpilogue()
  {
    yield return new WaitForSeconds(3);
    AudioController.Play("パトカー音");
    yield return StartCoroutine(GetBadEndTextSend("エピローグ", 0.035f));
    yield return new WaitForSeconds(1);

    // The tween is reset to run from alpha 0 to 1 over 1.5 seconds with Result as its finish
    // callback. It is disabled before PlayForward so any earlier run cannot carry over.
    ghostlabel.SetColor(0);
    TweenAlpha tweenalpha = ghostlabel.GetComponent<TweenAlpha>();
    tweenalpha.from = 0;
    tweenalpha.to = 1;
    tweenalpha.delay = 0;
    tweenalpha.duration = 1.5f;
    tweenalpha.SetOnFinished(Result);
    tweenalpha.enabled = false;
    MyExtention.SetLabel(ghostlabel, true, "ホラ…\nコレデ寂シクナイ…", Color.red);
    tweenalpha.PlayForward();
    AudioController.Play("バッドエンドこれで寂しくない");
  }

  /// <summary>
  /// The first call comes after the 1.5-second fade-in. It sets isrepeat and plays the tween in
  /// reverse, and that reverse run calls Result again when it finishes. The second call saves the
  /// bad-end flag, so the result screen appears about 3 seconds after the text first shows.
  /// </summary>
  void Result()
  {
    if (isrepeat)
    {
      AudioController.StopMusic(1);
      PlayerPrefs.SetInt("バッドエンド", 1);
      StartCoroutine(IResult());
    }
    else
    {
      isrepeat = true;
      ghostlabel.GetComponent<TweenAlpha>().PlayReverse();
    }
  }

  IEnumerator IResult()
  {
    // The bad ending is logged with value 1. ITrueResult logs 2.
    PririVan.PostData ending = new PririVan.PostData("ending", 1);
    StartCoroutine(PririVan.DataTransmission.LogToServer(false, ending));
    yield return StartCoroutine(GetFade.TransFade(1, () =>
    {
      badobj.result.SetActive(true);
    }, Color.black, 0));
    // The buttons tween in only after the fade has shown the result object.
    badobj.buttons.PlayForward();
  }

  IEnumerator IAkiFadein()
  {
    yield return StartCoroutine(stagefade.ITransAction(() =>
    {
      badobj.akiphoto.renderer.enabled = true;
    }, Color.black, 0.5f));
  }
  IEnumerator IAkiFadeout()
  {
    yield return StartCoroutine(stagefade.ITransAction(() =>
    {
      badobj.akiphoto.renderer.enabled = false;
    }, Color.black, 0.5f));
  }
  /// <summary>
  /// Turns on the overlay and the first chris_aki object under a short black transition. The クリスの最後
  /// lines later swap to the second object.
  /// </summary>
  IEnumerator IAkiChrisEvent()
  {
    yield return StartCoroutine(stagefade.ITransAction(() =>
    {
      IsBlackFilter = true;
      badobj.chris_aki[0].SetActive(true);
    }, Color.black, 0.25f));
  }
}
