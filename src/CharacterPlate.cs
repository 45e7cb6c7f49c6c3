/*
 * Drives a fixed list of tagged character plates from a dialogue line. The line's plate name, with
 * any marker wrapper stripped, picks which entries receive the line and face data, and every other
 * entry is darkened. Init resets every entry through CharacterBase.Init, and PlateOff resets only
 * the entries with a given tag.
 */
using UnityEngine;
using System.Collections.Generic;


public class CharacterPlate : MonoBehaviour
{
    /// <summary>
    /// キャラクターリスト
    /// </summary>
    [SerializeField]
    List<Characters> charalist;

	// Use this for initialization
	void Start () 
    {

	}

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        AllDisable();
    }

    /// <summary>
    /// 名前を照らしてキャラ表示
    /// </summary>
    /// <param name="linedeta"></param>
    /// <param name="facedata"></param>
    public void PlateChange(TextData.Data.Content.Line linedeta,FaceData facedata)
    {
        // 見つかったか
        bool isfind = false;

        // 名前判定用
        string charatag = linedeta.platename;

        // 特殊な表記なら取り除く
        if (charatag.Contains("？？？("))
        {
            // A name such as "？？？(X)" or "無(X)" is reduced to X by replacing the prefix and ")"
            // with empty text. Because the checks are else-if, only the first matching form is
            // stripped.
            charatag = MyExtention.MultipleReplace(charatag, string.Empty, new string[2] { "？？？(", ")" });
        }
        else if(charatag.Contains("無("))
        {
            charatag = MyExtention.MultipleReplace(charatag, string.Empty, new string[2] { "無(", ")" });
        }

        // リストを回してタグが一致したらプレート色を明るく表示
        for (int i = 0; i < charalist.Count; i++)
        {
            // 表示中なら非表示に
            if (charalist[i].character.IsActive)
            {
                // Each active character is hidden before being updated, whether or not its tag
                // matches. Every entry with the matching tag then gets PlateChange, so duplicate
                // tags are each updated.
                charalist[i].character.IsActive = false;
            }

            // キャラクター判定の情報をタグコードで置き換えてすべて暗くして
            // 置き換わった情報を明るくする
            if (charatag == charalist[i].tag)
            {
                charalist[i].character.PlateChange(linedeta, facedata);
            }
            else
            {
                charalist[i].character.PlateColor(true);
            }
        }

    }


    /// <summary>
    /// プレート色だけ暗くする
    /// </summary>
    /// <param name="dark"></param>
    public void PlateColor(bool dark)
    {
        for (int i = 0; i < charalist.Count; i++)
            charalist[i].character.PlateColor(dark);
    }


    /// <summary>
    /// タグ名によって一致した情報のものを取得する
    /// </summary>
    /// <param name="charatag"></param>
    public CharacterBase GetCharacter(string charatag)
    {
        for(int i = 0 ; i < charalist.Count ; i++)
        {
            if (charatag == charalist[i].tag)
            {
                // Returns the first entry whose tag equals charatag exactly, or null when none
                // matches or the list is empty.
                return charalist[i].character;
            }
        }

        return null;
    }

    /// <summary>
    /// 特定のキャラクター情報の削除
    /// </summary>
    /// <param name="charatag"> キャラタグ情報 </param>
    public void PlateOff(string charatag)
    {
        for (int i = 0; i < charalist.Count; i++)
        {
            if (charatag == charalist[i].tag)
            {
                // Unlike GetCharacter, this keeps looping, so every entry with the tag is reset.
                charalist[i].character.Init();
            }
        }
    }

    /// <summary>
    /// 全てのキャラクターを表示しない
    /// </summary>
    void AllDisable()
    {
        for (int i = 0; i < charalist.Count; i++)
            charalist[i].character.Init();
    }

    #region infomation

    /// <summary>
    /// 追加情報
    /// </summary>
    [System.Serializable]
    public struct Characters
    {
        /// <summary>
        /// タグ情報
        /// </summary>
        public string tag;

        /// <summary>
        /// キャラクター情報
        /// </summary>
        public CharacterBase character;

    }

    #endregion
}
