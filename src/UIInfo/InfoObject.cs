/*
 * Holds a set of BaseUIInfo panels with a close button and a shared name label. Init hides the
 * close button, then for each panel in order runs that panel's Init while it still has its
 * previous active state, and then deactivates it. After Init, every panel is hidden.
 */
using UnityEngine;

namespace UIInfo
{
    /// <summary>
    /// 情報表示を行う
    /// </summary>
    public class InfoObject : MonoBehaviour
    {
        /// <summary>
        /// 情報
        /// </summary>
        [SerializeField]
        BaseUIInfo[] infos;

        /// <summary>
        /// 終了ボタン
        /// </summary>
        [SerializeField]
        GameObject close;

        /// <summary>
        /// 名前欄
        /// </summary>
        [SerializeField]
        UILabel logo_label;


        /// <summary>
        /// 終了ボタンのアクティブ
        /// </summary>
        public bool IsCloseButtonActive
        {
            get
            {
                return close.activeSelf;
            }
            set
            {
                close.SetActive(value);
            }
        }

        /// <summary>
        /// 名前を変更する
        /// </summary>
        public string LogoLabel
        {
            get
            {
                // Requires logo_label to be assigned, since this getter does not check for null.
                return logo_label.text;
            }
            set
            {
                logo_label.text = value;
            }
        }

        /// <summary>
        /// 情報後頭
        /// </summary>
        public BaseUIInfo[] Infos
        {
            get
            {
                // Returns the serialized array itself, so changes made through it alter the panels
                // that Init walks.
                return infos;

            }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Init()
        {
            //終了ボタン非表示
            if (IsCloseButtonActive)
            {
                IsCloseButtonActive = false;
            }

            // 全ての情報を非表示に
            for (int i = 0; i < infos.Length; ++i)
            {
                // 初期化
                infos[i].Init();

                // アクティブならfalseに
                if (infos[i].IsActive)
                {
                    // 非表示に
                    infos[i].IsActive = false;
                }
            }
        }
    }
}
