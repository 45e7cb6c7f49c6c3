/*
 * Shows a stage hint page in the WebViewObject on the same object, with an optional frame behind
 * it. Awake initializes the web view and hides the frame, and Start measures the top margin. Init
 * loads the hint URL once, and Show and Hide toggle visibility around optional coroutine hooks.
 * Visibility is kept in a static flag shared by all instances.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Webviewでのヒント
/// </summary>
[RequireComponent(typeof(WebViewObject))]
public class HintWebView : MonoBehaviour 
{
    /// <summary>
    /// WebViewの背景
    /// </summary>
    [SerializeField]
    GameObject frame;

    /// <summary>
    /// トップの取得
    /// </summary>
    int top;

    /// <summary>
    /// 回答モード
    /// </summary>
    [SerializeField]
    bool isanswer = true;

    /// <summary>
    /// 表示切替
    /// </summary>
    public bool IsVisibility
    {
		get
		{
			return IsView;
		}
        set
        {
			IsView = value;

            if (webviewobj != null)
            {
                webviewobj.SetVisibility(value);
            }
            else
            {
				// Without a web view the flag is forced back to false, so the frame below stays
				// hidden even when true was requested.
				IsView = false;
                Debug.LogWarning("HintWebView---->WebViewObject Err!!");
            }

            if (frame != null)
            {
                frame.SetActive(IsView);
            }
        }
    }

	/// <summary>
	/// 表示フラグ
	/// </summary>
	public static bool IsView {
		get;
		private set;
	}

    /// <summary>
    /// webview取得
    /// </summary>
    WebViewObject webviewobj;

    void Awake()
    {
        webviewobj = gameObject.GetComponent<WebViewObject>();

        if (webviewobj != null)
        {
            // JavaScript messages from the page are only written to the log.
            webviewobj.Init(s => Debug.Log(string.Format("CallFromJS[{0}]", s)));
        }

        if (frame != null)
        {
            frame.SetActive(false);
        }
    }

    void Start()
    {
        Camera uicamera = GameObject.FindGameObjectWithTag("UICamera").camera;
        Vector3 screenpoint = uicamera.WorldToScreenPoint(transform.position);

        // top is the pixel distance from the screen's top edge to this object's position as seen
        // by the camera tagged "UICamera". For example, Screen.height 1920 and a screen y of
        // 1500.4 give ceil(419.6) = 420.
        top = Mathf.CeilToInt(Screen.height - screenpoint.y);
    }

    /// <summary>
    /// ヒントの初期化
    /// </summary>
    public void Init(int id)
    {
        // isinit makes this a one-shot load. Init uses top as set in Start, so a call made before
        // Start runs applies a top margin of 0.
        if (webviewobj != null && !isinit)
        {
            try
            {
                string url = PublicMethod.StringBuild(ServerExamination.BaseURL, "/hint.php",
                                                          "?os=", "android",
                                                          "&stage=", id,
                                                          "&adenable=", AdManager.IsAd ? "adon" : "adoff",
                                                          "&answer=", isanswer ? "on" : "off");
                webviewobj.LoadURLWithData(url);

                //URLの取得成功でフラグ表示
                try
                {
                    // The flag is set only after LoadURLWithData returns without throwing. A
                    // failed load leaves it false, so a later Init tries again.
                    isinit = true;
                    webviewobj.SetMargins(0, top, 0, 0);
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning(PublicMethod.StringBuild("HintWebView---->Init SetMargins Err!!\n", e.Message));
                }
            }
            catch (System.Exception e)
            {
                Debug.LogWarning(PublicMethod.StringBuild("HintWebView---->Init LoadURLWithData Err!!\n", e.Message));
            }
        }
    }

    public void Show()
    {
		IsVisibility = true;
        if (show_delegate != null)
        {
            StartCoroutine(IShowEventStart());
        }
    }

    public System.Func<IEnumerator> show_delegate;
    IEnumerator IShowEventStart()
    {
        yield return StartCoroutine(show_delegate());
    }

    public void Hide()
    {
        StartCoroutine(IHideEventStart());
    }

    public System.Func<IEnumerator> hide_delegate;
    IEnumerator IHideEventStart()
    {
        // Hide waits for hide_delegate's coroutine to finish before hiding. With no delegate, the
        // view is hidden at once during the Hide call.
        if (hide_delegate != null)
        {
            yield return StartCoroutine(hide_delegate());
        }
		IsVisibility = false;
    }

    bool isinit = false;
}
