/*
 * Wraps a dialogue label. Its setter starts the window animation when the text becomes non-empty
 * and the animation is idle, and setting empty text leaves a running animation playing.
 */
using UnityEngine;

/// <summary>
/// ゲーム内会話
/// </summary>
[System.Serializable]
public class GUITextWindow
{
    /// <summary>
    /// ウィンドウ内アニメーション
    /// </summary>
    [SerializeField]
    Animation anima;

    /// <summary>
    /// セリフ窓標示
    /// </summary>
    [SerializeField]
    UILabel send_label;

    #region Properties

    /// <summary>
    /// テキスト送りの表示
    /// </summary>
    public string SendLabel
    {
        get
        {
            return send_label.text;
        }
        set
        {
            send_label.text = value;

            if (!string.IsNullOrEmpty(send_label.text) &&
                !anima.isPlaying)
            {
                anima.Play();
            }
        }
    }
    #endregion
}
