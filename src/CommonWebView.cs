/*
 * Shows an ad web view fitted over a sprite on screen. When the page sends a message, the message
 * is held as a store link and a confirmation dialog opens instead of leaving the game. Awake finds
 * the anchor and the sprite, and Start gathers the other singletons and runs Init. Init computes
 * the pixel margins, builds the dialog and the web view once, and loads the page. The static
 * onimage flag is shared state: while it is set, Hide is ignored, and only the open-link path
 * clears it before hiding.
 */
using System;
using System.Linq;
using UnityEngine;

public class CommonWebView : Singleton<CommonWebView>
{
    [Serializable]
    struct WebViewOffset
    {
        public int width;
        public int height;
    }

    [SerializeField]
    WebViewOffset offset;

    [SerializeField]
    bool automatic;

    [SerializeField]
    GameObject confirmation_prefab;

    private bool iswebview;
    public bool IsWebView
    {
        get
        {
            return iswebview;
        }

        set
        {
            // Setting the same value again does nothing. A change reaches the web view only after
            // Init has created it.
            if (iswebview == value)
                return;
            iswebview = value;
            Debug.Log("CommonWebView------>" + gameObject.name + (iswebview ? "/On" : "/Off"));
            if (webviewobj != null)
                webviewobj.SetVisibility(iswebview);
        }
    }

    WebViewObject webviewobj;
    AdSetting.WebView.Margin margin;
    tk2dCameraAnchor anchor;
    SpriteRenderer sprite;
    private VeldeTroConfirmation confirmation;

    enum Mode
    {
        Editor,
        Appli
    }

    private Mode mode;

    public static bool onimage
    {
        get;
        set;
    }

    UpScreenGroup upscreen;
    TextWindow textwindow;
    StageGroup stagegroup;

    private void Awake()
    {
        anchor = gameObject.GetComponent<tk2dCameraAnchor>();
        if (anchor == null)
        {
            anchor = gameObject.AddComponent<tk2dCameraAnchor>();
        }
        // Children are checked in name order, and the first one whose name contains "Base" and
        // that has a SpriteRenderer is used. MarginCalculation needs such a child to exist.
        foreach (Transform t in base.transform.Cast<Transform>().OrderBy(tr => tr.name))
        {
            var s = t.GetComponent<SpriteRenderer>();
            if (s != null && t.name.Contains("Base"))
            {
                sprite = s;
                break;
            }
        }
    }

    private void Start()
    {
        upscreen = Singleton<UpScreenGroup>.Instance;
        textwindow = Singleton<TextWindow>.Instance;
        stagegroup = Singleton<StageGroup>.Instance;
        Init();
    }

    void MarginCalculation()
    {
        Camera cam = Singleton<AdManager>.Instance.AdCamera;
        anchor.AnchorCamera = cam;
        anchor.AnchorOffsetPixels = (Vector2.right * (float)offset.width) + (Vector2.up * (float)offset.height);
        anchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
        // The transform is moved now so that the sprite bounds read just below already reflect the
        // new anchor and offset.
        anchor.ForceUpdateTransform();
        Vector3 maxpos = cam.WorldToScreenPoint(sprite.bounds.max);
        Vector3 minpos = cam.WorldToScreenPoint(sprite.bounds.min);
        // Screen coordinates start at the bottom left, so top and right are measured back from the
        // screen size. Example: on a 1080x1920 screen, a sprite spanning x 40..1040 and y 100..700
        // gives left 40, top 1220, right 40 and bottom 100.
        int left = Mathf.CeilToInt(minpos.x);
        int top = Screen.height - Mathf.CeilToInt(maxpos.y);
        int right = Screen.width - Mathf.CeilToInt(maxpos.x);
        int bottom = Mathf.CeilToInt(minpos.y);
        margin = new AdSetting.WebView.Margin(left, top, right, bottom);
    }

    void Init()
    {
        MarginCalculation();
        if (confirmation == null)
        {
            confirmation = NGUITools.AddChild(
                Singleton<UIManager>.Instance.gameObject, confirmation_prefab).GetComponent<VeldeTroConfirmation>();
            confirmation.Init();
            confirmation.IsActive = false;
        }
        string url = ServerExamination.BaseURL + "webview/veldetro/webview.php" + "?os=" + "android";
        if (webviewobj == null)
        {
            webviewobj = gameObject.AddComponent<WebViewObject>();
            // The page's message is taken as the store link and is only shown to the player
            // through the dialog. Nothing opens until OnOpenURL.
            webviewobj.Init(msg =>
            {
                storeurl = msg;
                Confirmation();
            });
        }
        Debug.Log("CommonWebView-->URL:" + url + "\nCommonWebView-->Init " + margin.ToString());
        webviewobj.LoadURLWithData(url);
        webviewobj.SetMargins(margin.Left, margin.Top, margin.Right, margin.Bottom);
        if (automatic)
        {
            Show();
        }
    }

    void Confirmation()
    {
        // A second message while the dialog is up still replaces storeurl, since the callback sets
        // it before calling here. It does not reopen the dialog or repeat the screen changes.
        if (onimage)
        {
            return;
        }
        onimage = true;
        if (confirmation != null)
            confirmation.IsActive = true;
        upscreen.OnUpScreenClose();
        textwindow.IsCloseButtonActive = false;
        stagegroup.IsObjColl = true;
    }

    private string storeurl;

    public static void OnOpenURL()
    {
        Instance._OnOpenURL();
    }

    void _OnOpenURL()
    {
        if (Singleton<AdManager>.Instance != null)
        {
            AdManager.IsExclusion = true;
        }
        // Cleared before Hide, because Hide returns early while onimage is set.
        onimage = false;
        Hide();
        Application.OpenURL(storeurl);
        if (confirmation != null)
            confirmation.IsActive = false;
    }

    public static void Show()
    {
        Instance._Show();
    }

    public static void Hide()
    {
        Instance._Hide();
    }

    void _Show()
    {
        IsWebView = true;
    }

    void _Hide()
    {
        if (onimage)
        {
            return;
        }
        stagegroup.IsObjColl = false;
        IsWebView = false;
    }
}
