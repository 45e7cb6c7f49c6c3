/*
 * Runs the first stage's opening as a chain of coroutines. Init places the player in the event
 * room with noise off. IFade hides the whole toolbar, fades in, shows the bottom banner and starts
 * the chain without waiting for it. Each step starts the next from a tween's OnFinished, a fade
 * callback, or by yielding on it. Text lines get click or line-start hooks that open close-ups,
 * fade the screen or play sounds. After most text sequences, input blocking and the bottom toolbar
 * hiding are re-applied. OnElevator blocks collisions and the text window, then starts the
 * stage-clear event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager01 : BaseGameManager
{
    /// <summary>
    /// Inspector-assigned tweens and the animation used by the ghost sequences. The list of hands
    /// is played together.
    /// </summary>
    [SerializeField]
    private GhostObj ghost;
    [System.Serializable]
    private struct GhostObj
    {
        public TweenAlpha text;
        public List<TweenScale> hand;
        public TweenAlpha small;
        public TweenPosition big;
        public Animation back;
    }





    [ContextMenu("Cache")]
    private new void Cache()
    {
        base.Cache();
    }



    protected override IEnumerator Init()
    {
        GetStageGroup.SetLocation("502 イベント用");
        GetStageGroup.ActiveStage("502号室 部屋 イベント用");

        bgeffect.IsNoise = false;
        IsGhost = false;
        yield return null;
    }
    protected override IEnumerator IFade()
    {
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
        yield return StartCoroutine(base.IFade());

        //広告表示
        if (Singleton<AdManager>.Instance != null) Singleton<AdManager>.Instance.BannerShow("下段バナー");

        StartCoroutine(IEventStrat());
    }
    protected override void SetText()
    {
    }
    

    public override void OnStageMoveed()
    {
        base.OnStageMoveed();
    }
    /// <summary>
    /// Blocks stage collisions and the text window before the stage-clear event starts. EventStart
    /// receives null.
    /// </summary>
    public override void OnElevator()
    {
        GetStageGroup.IsObjColl = true;
        GetTextWindow.IsUICollid = true;

        GetStageClear.EventStart(null);
    }


    private IEnumerator IEventStrat()
    {
        yield return StartCoroutine(GetStageTextSend("ステージ開始イベント"));
        yield return new WaitForSeconds(0.5f);

        var data = GetStageText.GetText("人形の腕に当たる");
        data[1].ClickEvent = IUpDollArm;
        data[2].ClickEvent = ICloseDollArm;
        yield return StartCoroutine(GetStageTextSend(data));

        stagefade.FadeinStart(IDreamEvent, Color.black, 0.25f);
    }

    private IEnumerator IUpDollArm()
    {
        GetUpScreen.OnUpScreenName("UnderBedRightArm");
        yield return null;
    }
    private IEnumerator ICloseDollArm()
    {
        GetUpScreen.UpScreenObjClose();
        yield return null;
    }

    private IEnumerator IDreamEvent()
    {
        GetStageGroup.SetLocation("502");
        GetStageGroup.ActiveStage("502号室 部屋");
        floor = "5F";
        bgeffect.IsNoise = true;

        yield return StartCoroutine(GetStageTextSend("幽霊セリフ1後"));

        // The callback is registered before PlayForward, so it fires when the text tween finishes
        // and moves the chain on.
        ghost.text.SetOnFinished(() =>
        {
            StartCoroutine(IDreamEvent1());
        });
        ghost.text.PlayForward();
        yield return null;
    }
    private IEnumerator IDreamEvent1()
    {
        yield return StartCoroutine(GetStageTextSend("幽霊セリフ2後"));

        //文字のアニメ削除
        ghost.text.gameObject.SetActive(false);
        // Only hand[0] carries the callback, so the chain continues when that hand's tween
        // finishes, whatever the other hands are doing.
        ghost.hand[0].SetOnFinished(() =>
        {
            StartCoroutine(IDreamEvent2());
        });
        for (int i = 0; i < ghost.hand.Count; i++)
        {
            ghost.hand[i].PlayForward();
        }
    }
    private IEnumerator IDreamEvent2()
    {
        yield return null;

        //そこに手が有る演出
        for (int i = 0; i < ghost.hand.Count; i++)
        {
            ghost.hand[i].cachedTransform.SetActive(false);
        }

        stagefade.FadeoutStart(IDreamEvent3, Color.black, 0.25f);
    }

    private IEnumerator IDreamEvent3()
    {
        //夢から目覚める演出入り

        var data = GetStageText.GetText("夢から目覚める");
        data[0].IsLine = true;
        data[0].LineendCoroutine = IWait;

        yield return StartCoroutine(GetStageTextSend("夢から目覚める"));

        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.All);
        // The location and stage switch run inside the transition callback, while the fade covers
        // the screen.
        yield return StartCoroutine(GetFade.TransFade(0.5f, () =>
            {
                GetStageGroup.SetLocation("5F");
                GetStageGroup.ActiveStage("5F 廊下");
            },
            Color.black));

        AudioController.PlayMusic("ステージBGM");

        StartCoroutine(IGhostEvent());
    }
    private IEnumerator IWait()
    {
        yield return new WaitForSeconds(0.5f);
        GetTextWindow.IsSendButtonActive = true;
    }
    private IEnumerator IGhostEvent()
    {
        yield return StartCoroutine(GetStageTextSend("廊下に出る"));

        // Collisions are blocked and the bottom toolbar is hidden again before the small-ghost
        // tween runs.
        GetStageGroup.IsObjColl = true;
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        ghost.small.SetOnFinished(() =>
        {
            StartCoroutine(IGhostEvent1());
        });
        ghost.small.PlayForward();
    }
    private IEnumerator IGhostEvent1()
    {
        AudioController.StopMusic();

        yield return StartCoroutine(GetStageTextSend("人影消える"));

        GetStageGroup.IsObjColl = true;
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        //ゴゴゴゴゴッ
        ghost.big.SetOnFinished(() =>
        {
            StartCoroutine(IGhostEvent2());
        });
        ghost.big.PlayForward();
        // The big ghost also has a TweenAlpha that plays along with the position tween. Only the
        // position tween's finish moves the chain on.
        ghost.big.GetComponent<TweenAlpha>().PlayForward();

    }
    private IEnumerator IGhostEvent2()
    {
        //SE - ズドアア
        AudioController.Play("st1幽霊登場");

        yield return StartCoroutine(GetStageTextSend("霊登場"));

        GetStageGroup.IsObjColl = true;
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        var data = GetStageText.GetText("幽霊セリフ3");
        data[1].ClickEvent = IFadeoutStart;
        yield return StartCoroutine(GetStageTextSend(data));

        GetStageGroup.IsObjColl = true;
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        yield return StartCoroutine(IChrisAppearanceEvent());
    }
    private IEnumerator IFadeoutStart()
    {
        stagefade.FadeinStart(null, Color.black, 0.25f);
        yield return null;
    }

    private IEnumerator IChrisAppearanceEvent()
    {
        var data = GetStageText.GetText("フェードイン後");
        data[1].LinestartAction = () =>
        {
            AudioController.Play("st1・st7幽霊退治"); //ドンパフ
        };

        yield return StartCoroutine(GetStageTextSend(data));

        GetStageGroup.IsObjColl = true;
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        //幽霊を消す
        ghost.big.renderer.enabled = false;
        //背景のクリスを現す
        ghost.back.renderer.enabled = true;

        //最後の演出はborderを用いてクリスが出てくる前にUIがカットインしてくる
        //そのため、文言から変更
        stagefade.FadeoutStart(IChrisEvent, Color.black, 0.25f);
    }
    private IEnumerator IChrisEvent()
    {
        yield return new WaitForSeconds(0.5f);

        //クリスアニメ
        ghost.back.animation.Play();

        yield return StartCoroutine(GetStageTextSend("クリス登場"));

        GetStageGroup.IsObjColl = true;
        GetUI.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);

        // Waits for the full transition to the elevator front. Collisions are unblocked only after
        // it.
        yield return StartCoroutine(stagefade.ITrans(IElevatorMoved, Color.black, 0.25f));
        GetStageGroup.IsObjColl = false;
    }

    private IEnumerator IElevatorMoved()
    {
        //エレベーターの前へ
        GetStageGroup.SetLocation("5F");
        GetStageGroup.ActiveStage("5F エレベーター前");

        yield return null;
    }
}
