/*
 * Base class for toggleable UI panels. It wraps one target object's name and active state and
 * exposes its logo label text. It also shows or hides the label's parent frame through
 * LogoAnimation. OnMenu toggles the panel, and Init and OnMenuClose are virtual hooks for
 * subclasses.
 */
using UnityEngine;

namespace UIInfo
{
    /// <summary>
    /// UIの情報にてそれに伴う処理を行う
    /// </summary>
    public class BaseUIInfo : MonoBehaviour
    {
        /// <summary>
        /// 対象オブジェクト
        /// </summary>
        [SerializeField]
        protected GameObject obj;

        /// <summary>
        /// 対象オブジェクトの名前
        /// </summary>
        public string Name {
            get {
                return obj.name;
            }
            set {
                obj.name = value;
            }
        }

        /// <summary>
        /// 対象オブジェクトの有効処理
        /// </summary>
        public bool IsActive {
            get {
                return obj.activeSelf;
            }
            set{
                obj.SetActive(value);
            }
        }

        /// <summary>
        /// 名前のラベル
        /// </summary>
        [SerializeField]
        UILabel logo_label;

        /// <summary>
        /// 名前のラベル
        /// </summary>
        public string LogoLabel
        {
            get
            {
                // Returns empty text when no logo label is assigned.
                return logo_label == null ? string.Empty : logo_label.text;
            }
        }

        /// <summary>
        /// ロゴアニメーションの再生状態
        /// </summary>
        bool _logoplay;

        /// <summary>
        /// ロゴアニメーションの再生
        /// </summary>
        public bool LogoAnimation
        {
            get
            {
                return _logoplay;
            }
            set
            {
                _logoplay = value;

                if (logoframe == null) { 
                    // The frame is the logo label's parent and is found on the first set. This
                    // needs logo_label assigned, even though the LogoLabel getter tolerates null.
                    logoframe = logo_label.transform.parent.gameObject;
                }

                // The frame is activated only for true while its animation is not playing. Setting
                // false, or setting true while the animation is already playing, stops the
                // animation and hides the frame.
                if (!logoframe.animation.isPlaying && _logoplay)
                {
                    logoframe.SetActive(true);
                }
                else
                {
                    logoframe.animation.Stop();
                    logoframe.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 名前ラベルの枠
        /// </summary>
        GameObject logoframe;

        /// <summary>
        /// 初期化の明示
        /// </summary>
        public virtual void Init(){}
            
        #region menu

        /// <summary>
        /// 起動時の操作
        /// </summary>
        public virtual bool OnMenu()
        {
            if(!IsActive)
                IsActive = true;
            else
                OnMenuClose();

            // Returns the state after toggling: true when the panel was just opened. When closing,
            // it returns the value left by OnMenuClose, which is false unless an override keeps
            // the panel active.
            return IsActive;
        }

        /// <summary>
        /// メニューが閉じた時の明示
        /// </summary>
        public virtual void OnMenuClose() 
        {
            if(IsActive)
                IsActive = false;
        }
        #endregion
    }
}
