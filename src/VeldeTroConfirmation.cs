/*
 * A confirmation dialog for opening a page through CommonWebView. Yes opens the URL after the tap
 * sound, and Close hides the web view and the dialog. Once Yes is accepted, isopenurl blocks
 * further presses until the dialog is hidden.
 */
using UnityEngine;

/// <summary>
/// Ad確認ボタン機能
/// </summary>
public class VeldeTroConfirmation : MonoBehaviour
{
    /// <summary>
    /// オブジェクトの有効確認
    /// </summary>
    public bool IsActive
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            if(!value)
            {
                // Hiding resets the guard, so the dialog accepts Yes again the next time it is
                // shown.
                isopenurl = false;
            }

            gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// 背景画像
    /// </summary>
    [SerializeField]
    UI2DSprite bg;

    void Start()
    {
    }

    /// <summary>
    /// 大きさ調整
    /// </summary>
    public void Init()
    {
        // ボタンの大きさを画面大きさに合わせる
        if (Singleton<UIManager>.Instance != null)
        {
            // Zero anchor offsets stretch the background to the UIManager object's bounds.
            bg.SetAnchor(Singleton<UIManager>.Instance.gameObject, 0, 0, 0, 0);
        }
    }

    bool isopenurl = false;

    /// <summary>
    /// ボタン押下時
    /// </summary>
    public void OnYes()
    {
        if (isopenurl)
            return;

        isopenurl = true;
        var tapsound = AudioController.Play("タップ");
        // Opening the URL is delayed by the length of the tap sound's clip.
        CoroutineCommon.CallWaitForSeconds(tapsound.clipLength, ()=>CommonWebView.OnOpenURL());
    }

    /// <summary>
    /// ボタン押下時
    /// </summary>
    public void OnClose()
    {
        if ( isopenurl )
            return;

        AudioController.Play("閉じる");
        CommonWebView.onimage = false;
        CommonWebView.Hide();
        IsActive = false;
    }
}
