using UnityEngine;

/// <summary>
/// UIButtonの機能を色変更に限定して拡張
/// </summary>
public class NGUIButtons : MonoBehaviour {

    /// <summary>
    /// Buttonsを押下した際に変更する値
    /// </summary>
    [System.FlagsAttribute]
    public enum ColorMode
    {
        /// <summary>
        /// The values are bit flags; All is 7, the sum of 1, 2 and 4.
        /// </summary>
        Nomal = 1,
        Hover = 2,
        Pressed = 4,
        All = 7,
    }

    /// <summary>
    /// WebView画面用のボタン
    /// </summary>
    [SerializeField]
    UIButton button;

    /// <summary>
    /// ラベル
    /// </summary>
    [SerializeField]
    UILabel label;

    /// <summary>
    /// ボタン色変更
    /// </summary>
    /// <param name="color"> 色情報 </param>
    /// <param name="mode"> モード </param>
    public void SetColor(Color color , ColorMode mode = ColorMode.Nomal)
    {
        if (button != null)
        {
            // The default colour is always set; hover and pressed change only when their flag is
            // in mode.
            button.defaultColor = color;
            // ホバー切替
            if(mode.HasFlag(ColorMode.Hover))
                button.hover = color;

            // プレス切替
            if (mode.HasFlag(ColorMode.Pressed))
                button.pressed = color;
        }

        // The label is coloured even when no button is assigned.
        if (label != null)
        {
            label.color = color;
        }
    }

}
