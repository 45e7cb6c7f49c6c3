/*
 * Shows a camera overlay that captures the screen into a UI2DSprite, and offers close and
 * clipboard buttons. OnScreenShot passes a callback and the texture size to
 * ScreenShot.ITakeScreenShot. That callback reveals the overlay and builds a sprite from
 * ScreenShot.LoadScreenShot. Awake hides the overlay so it starts closed.
 */
using UnityEngine;

public class CameraObj : MonoBehaviour
{
    /// <summary>
    /// カメラ自体のパーツ
    /// </summary>
    [SerializeField]
    GameObject obj;
    
    /// <summary>
    /// オブジェ表示
    /// </summary>
    public bool IsActive
    {
        get
        {
            return obj.activeSelf;
        }
        set
        {
            obj.SetActive(value);
        }
    }

    /// <summary>
    /// 取得したスクリーンショット
    /// </summary>
    [SerializeField]
    UI2DSprite screenshot;

    /// <summary>
    /// スクリーンショット表示
    /// </summary>
    public UI2DSprite GetScreenShot
    {
        get
        {
            return screenshot;
        }
    }

    /// <summary>
    /// スクショテクスチャのサイズ
    /// </summary>
    int size = 480;

    void Awake()
    {
        if(IsActive)
        {
            IsActive = false;
        }
    }

    /// <summary>
    /// スクリーンショットボタン処理
    /// </summary>
    public void OnScreenShot()
    {
        // The sprite width is size scaled by the screen width over the screen's longer side. With
        // size 480, a 1920x1080 screen gives 480 and a 1080x1920 screen gives 270. The rect starts
        // at the texture's bottom-left and is size - 100 = 380 tall.
        StartCoroutine(ScreenShot.ITakeScreenShot(() => {

            // Transformをアクティブに
            IsActive = true;

            // スクショ取得
            Texture2D tex = (Texture2D)ScreenShot.LoadScreenShot(size);

            // 画面比率に合わせた幅
            int width = (int)((float)size / Mathf.Max(Screen.width, Screen.height) * Screen.width);

            // テクスチャからスプライトを作ってUISpriteにセットする
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, width, size - 100), Vector2.zero, 100f);
            // Point filtering keeps captured pixels unblended when the sprite is scaled.
            sprite.texture.filterMode = FilterMode.Point;
            sprite.texture.Apply();

            GetScreenShot.sprite2D = sprite;

            // UISpriteを実ピクセルにあわせる
            GetScreenShot.MakePixelPerfect();

        },size));
    }

    /// <summary>
    /// ボタンを押して閉じる
    /// </summary>
    public void OnClose()
    {
        IsActive = false;
    }

    /// <summary>
    /// テキストのコピー
    /// </summary>
    public void OnClipBoardCopy()
    {
        ClipBoardHelper.ClipBoard = "テスト1";
    }
}
