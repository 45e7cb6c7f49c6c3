/*
 * Runs the in-stage menu panel, which a TweenPosition slides in and out. The tween's finish
 * callback is swapped between MenuTweenStartFinish on opening and MenuTweenReverseFinish on
 * closing. Opening hides the banner and icon ads and sets StageGroup.IsObjColl, and the opening
 * tween's end shows the rectangle ad and the close button. Closing hides the rectangle and
 * requests an interstitial; at the reverse tween's end it restores the banner and icon, clears
 * IsObjColl and deactivates the panel. Init must run before OnMenu or MenuClose, since it fetches
 * the tween.
 */
using UnityEngine;

/// <summary>
/// メニュー画面機能
/// </summary>
public class Menu : MonoBehaviour
{

    /// <summary>
    /// メニュー本体
    /// </summary>
    [SerializeField]
    GameObject menuobj;

    /// <summary>
    /// メニューの背景のコライダー
    /// </summary>
    [SerializeField]
    GameObject menubgcoll;

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    [SerializeField]
    GameObject closebutton;

    /// <summary>
    /// ラベルの画像指定
    /// </summary>
    [SerializeField]
    UISprite stage_label;

    /// <summary>
    /// ヒントWebView
    /// </summary>
    [SerializeField]
    HintWebView hint;

    /// <summary>
    /// メニューの可動性
    /// </summary>
    public bool IsMenu
    {
        get
        {
            return menuobj.activeSelf;
        }
        set
        {
            menuobj.SetActive(value);
            // The background collider is toggled together with the panel itself.
            menubgcoll.SetActive(value);
        }
    }

    /// <summary>
    /// 閉じるボタンが見えてるかどうか
    /// </summary>
    public bool IsCloseButton
    {
        get
        {
            return closebutton.activeSelf;
        }
        set
        {
            closebutton.SetActive(value);
        }
    }

    /// <summary>
    /// ステージの番号
    /// </summary>
    int stage_number;

    /// <summary>
    /// メニューのアニメーション
    /// </summary>
    TweenPosition menu_tween;

    /// <summary>
    /// アップスクリーンでの初期か
    /// </summary>
    bool is_upscreen;

    /// <summary>
    /// 初期化部分
    /// </summary>
    public void Init()
    {

        if (IsMenu)
            IsMenu = false;

        // TweenPositionを取得
        menu_tween = menuobj.GetComponent<TweenPosition>();

        // 呼び出し中のシーンを
        stage_number = SceneManager.NowSceneID + 1;

        // Escape面usuallyに限り
        if (stage_number >= 1)
        {
            // stage_number is the current scene ID plus one: NowSceneID 2 gives 3 and the sprite
            // name "メニュー3". The same number is passed to the hint page.
            stage_label.spriteName = PublicMethod.StringBuild("メニュー",stage_number);
        }

        // ヒントWebViewの初期化
        if (hint != null)
        {
            hint.Init(stage_number);
        }

    }

    /// <summary>
    /// メニューアイコンをクリックして、メニューObjを表示
    /// </summary>
    public void OnMenu()
    {
        AudioController.Play("タップ");
        menubgcoll.SetActive(true);
        IsMenu = true;
        // TweenPositionを表にひっくり返してOnFinishedを付加
        menu_tween.SetOnFinished(this.MenuTweenStartFinish);
        menu_tween.PlayForward();

        // AD
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.BannerHide();
            Singleton<AdManager>.Instance.IconHide();

        }

        if(Singleton<StageGroup>.Instance != null)
        {
            Singleton<StageGroup>.Instance.IsObjColl = true;
        }

        if(Singleton<UpScreenGroup>.Instance != null)
        {
            // is_upscreen is sampled when the menu opens and decides whether closing may clear
            // IsObjColl.
            this.is_upscreen = Singleton<UpScreenGroup>.Instance.IsUpScreen;
        }
    }

    /// <summary>
    /// メニュー表示位置まで行けば閉じれるように終了位置になれば閉じる設定
    /// </summary>
    public void OnMenuClose()
    {
        // ヒント表示中ならヒントを消す
        if (this.HintClose())
            return;

        // Reached only when no hint was visible, because a close press first dismisses an open
        // hint and leaves the menu open.
        this.MenuClose(true);
    }

    public void MenuClose(bool isclose = false)
    {

        // isclose only controls the close sound, so callers passing false close silently.
        if(isclose)
            AudioController.Play("閉じる");

        // AD
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.RectangleHide();
            Singleton<AdManager>.Instance.InterstitialShow();
        }

        // 閉じるボタンを表示しない

        IsCloseButton = false;
        // TweenPositionを裏にひっくり返してOnFinishedを付加
        menu_tween.SetOnFinished(this.MenuTweenReverseFinish);
        menu_tween.PlayReverse();
        // IsObjColl is cleared here and again when the reverse tween finishes, in both places only
        // when the up-screen flag was false at opening.
        if (Singleton<StageGroup>.Instance != null && !is_upscreen)
        {
            Singleton<StageGroup>.Instance.IsObjColl = false;
        }
    }


    #region tween-function

    /// <summary>
    /// メニュー開始時のチェック
    /// </summary>
    void MenuTweenStartFinish()
    {
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.RectangleShow("メニュー内レクタングル");
        }
        // The close button appears only after the opening slide finishes, and MenuClose hides it
        // again as soon as closing starts.
        IsCloseButton = true;
    }

    /// <summary>
    /// メニューObjを閉じる
    /// </summary>
    void MenuTweenReverseFinish()
    {
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
            Singleton<AdManager>.Instance.IconShow("アイテムアイコン");
        }

        if (Singleton<StageGroup>.Instance != null && !is_upscreen)
        {
            Singleton<StageGroup>.Instance.IsObjColl = false;
        }
        IsMenu = false;
        // Restoring the opening callback leaves the tween ready for the next forward play.
        menu_tween.SetOnFinished(this.MenuTweenStartFinish);
    }
    #endregion

    /// <summary>
    /// タイトルに戻る
    /// </summary>
    public void OnTitle()
    {
        AudioController.Play("タップ");
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.RectangleHide();
        }
        StartCoroutine(Singleton<FadeManager>.Instance.Darkly("Title"));
    }

    /// <summary>
    /// ステージ選択画面に戻る
    /// </summary>
    public void OnStageSelect()
    {
        AudioController.Play("タップ");
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.IconHide();
        }
        Singleton<StageClear>.Instance.OnStageSelect();
    }

    /// <summary>
    /// レポート処理
    /// </summary>
    public void OnReport()
    {
        Singleton<StageClear>.Instance.OnReport();
    }

    /// <summary>
    /// ヒントボタンを押下した際に処理
    /// </summary>
    public void OnHint()
    {
        AudioController.Play("タップ");
        if (Singleton<AdManager>.Instance != null)
        {
            Singleton<AdManager>.Instance.RectangleHide();
        }
        // Showing the hint hides the rectangle ad, and HintClose shows it again when the hint is
        // dismissed.
        hint.IsVisibility = true;
    }

    bool HintClose()
    {
        if (hint != null && hint.IsVisibility)
        {
            AudioController.Play("閉じる");
            hint.IsVisibility = false;

            if (Singleton<AdManager>.Instance != null)
            {
                Singleton<AdManager>.Instance.RectangleShow("メニュー内レクタングル");
            }

            // Returning true tells OnMenuClose that the press was used to close the hint.
            return true;
        }

        return false;
    }
}
