using UnityEngine;

/// <summary>
/// Text送りの文章を準備する
/// </summary>
[System.Serializable]
public class TextContents
{
    /// <summary>
    /// 名前欄
    /// </summary>
    [SerializeField]
    string 名前欄;

    /// <summary>
    /// まえがき
    /// </summary>
    [TextArea(1,5)]
    [SerializeField]
    string 内容;
    #region constracter

    /// <summary>
    /// A parameterless constructor for serialization and for filling later through Set.
    /// </summary>
    public TextContents() { }
    public TextContents(string name , string contents)
    {
        名前欄 = name;
        内容 = contents;
    }

    #endregion


    /// <summary>
    /// Name,Contentsを同時に置き換える
    /// </summary>
    /// <param name="name"></param>
    /// <param name="contents"></param>
    public void Set(string name, string contents)
    {
        // Name and contents are always replaced together.
        名前欄 = name;
        内容 = contents;
    }

    /// <summary>
    /// 名前欄の取得
    /// </summary>
    public string Name
    {
        get
        {
            return 名前欄;
        }
    }

    /// <summary>
    /// 内容のデータ
    /// </summary>
    public string Contents
    {
        get
        {
            return 内容;
        }
    }
}
