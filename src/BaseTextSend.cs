using UnityEngine;
using System.Collections;

/// <summary>
/// 文字送り表示のinspectorへの登録
/// </summary>
[System.Serializable]
public class BaseTextSend
{
    /// <summary>
    /// 表示オブジェクト
    /// </summary>
    [SerializeField]
    protected GameObject textwindow;

    /// <summary>
    /// アクティブ時の実行
    /// </summary>
    public bool IsActive
    {
        get
        {
            return textwindow.activeSelf;
        }
        set
        {
            textwindow.SetActive(value);
        }
    }

    /// <summary>
    /// テキストラベル
    /// </summary>
    [SerializeField]
    protected UILabel text_label;

    /// <summary>
    /// テキストフォント
    /// </summary>
    public UIFont TextFont
    {
        set
        {
            text_label.bitmapFont = value;
        }
    }

    /// <summary>
    /// テキストデータ
    /// </summary>
    public string TextLabel
    {
        get
        {
            return text_label.text;
        }
        set
        {
            text_label.text = value;
        }
    }

    /// <summary>
    /// 文字追加の中止
    /// </summary>
    public bool IsSendStop
    {
        get; private set;
    }

    /// <summary>
    /// 送り処理
    /// </summary>
    /// <param name="textdata"> テキスト内容 </param>
    /// <param name="send"> 文字を送るか </param>
    /// <param name="show_interval"> 表示通知 </param>
    /// <param name="delete_interval">　非表示通知 </param>
    /// <param name="send_interval"> 文字送り間隔 </param>
    /// <returns></returns>
    public virtual IEnumerator SetText(string textdata, bool send,System.Action action ,
        float show_interval , float delete_interval , float send_interval = 0.05f ,bool active = false)
    {
        // テキスト無し
        if(string.IsNullOrEmpty(textdata))
            yield break;

        // The raw text, including '$' and '#', is kept so a skip can show the whole line at once.
        cache_text = textdata;
        IsSendStop = false;

        // 非表示ならウィンドウを表示する
        if (!textwindow.activeSelf)
            textwindow.SetActive(true);

        // 書き出し開始に待機
        yield return new WaitForSeconds(show_interval);

        // 最後に文字を取得
        string last = textdata[textdata.Length-1].ToString();

        // 送る場合
        if(send)
        {

            // 文字送りで表示
            for(int i = 0 ; i < textdata.Length ; i++)
            {
                // ボタン押されたら中止
                if(IsSendStop)
                {
                    // The stop flag is cleared here so the next SetText is not stopped at once.
                    IsSendStop = false;
                    yield break;
                }

                // 記号'$'は1秒待つ ここが記号の使い道
                // '$' adds nothing to the label and pauses for 1 s; e.g. "A$B" shows A, waits 1 s,
                // then shows B.
                if(textdata[i].ToString() == "$")
                {
                    // ラベル追加してダメ文字覗く
                    textdata.Replace("$", string.Empty);
                    yield return new WaitForSeconds(1.0f);
                }
                else
                {
                    // 記号'#'は表示しない
                    if(textdata[i].ToString() != "#")
                    {
                        // Characters are appended to the text already in the label, so the label
                        // must be empty before sending starts.
                        text_label.text += textdata[i].ToString();
                        yield return new WaitForSeconds(send_interval);
                    }
                }
            }

        }
        else
        {
            // 一括で表示
            text_label.text = textdata;
        }

        // 最後が'#'の時表示時間(短)で終了

        // 表示時間分待機
        if(last != "#")
            yield return new WaitForSeconds(delete_interval);
        else
            yield return new WaitForSeconds(0.1f);


        // 記号を取り除いて表示をやめる active = falseの場合は空
        text_label.text = !active ? string.Empty : text_label.text;

        // textwindowのアクティブがtrueの時のみ削除する
        if (textwindow.activeSelf)
            textwindow.SetActive(active);


        // The callback runs only when the text finishes normally; a skip leaves through yield
        // break and never reaches it.
        if(action != null)
            action();

        yield return null;
    }

    /// <summary>
    /// ボタンによる文字スキップ
    /// </summary>
    public void SetTextButton(System.Action action)
    {
        // テキスト無しならreturn
        if(string.IsNullOrEmpty(cache_text))
            return;

        // Setting the flag stops the running SetText loop on its next character.
        IsSendStop = true;
        // The full text is shown with both control marks removed.
        text_label.text = cache_text.Replace("$", string.Empty).Replace("#", string.Empty);

        if(action != null)
            action();

    }

    /// <summary>
    /// キャッシュデータ
    /// </summary>
    string cache_text = string.Empty;
}
