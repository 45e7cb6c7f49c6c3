/*
 * A stage-select button whose stage number comes from its object name. Its clear flag in
 * PlayerPrefs decides whether it is tappable or drawn gray. Init must run before OnScene, since it
 * sets Number and caches the object that IsCollider uses.
 */
using UnityEngine;
using System.Linq;



namespace StageSelect
{
    /// <summary>
    /// シーン情報ラベル
    /// </summary>
    public class SceneLabel : MonoBehaviour
    {
        /// <summary>
        /// ラベル
        /// </summary>
        public int Number
        {
            get;
            private set;
        }

        /// <summary>
        /// クリアしているか
        /// </summary>
        bool is_clear = false;

        /// <summary>
        /// 当たり判定のenebledの取得
        /// </summary>
        public bool IsCollider
        {
            get
            {
                // Without a 2D collider the button reads as disabled, and setting the flag does
                // nothing.
                if (cache_gameobj.collider2D != null)
                    return cache_gameobj.collider2D.enabled;
                else
                    return false;
            }
            set
            {
                if (cache_gameobj.collider2D != null)
                {
                    cache_gameobj.collider2D.enabled = value;
                }
            }
        }

        GameObject cache_gameobj;

        public void Init()
        {
            // Before any flags are read, the stage 1 key is created as 1 when it is absent, so
            // stage 1 starts out enabled.
            SceneManager.Init();
            // クリアデータがなかったら初期化
            if(!PlayerPrefs.HasKey("ステージ1_クリア"))
                PlayerPrefs.SetInt("ステージ1_クリア", 1);

            cache_gameobj = gameObject;

            // 数字に変換
            int value = 0;
            string number = cache_gameobj.name.Replace("Stage", string.Empty);
            // "Stage05" becomes "05" and parses to 5. A name that does not parse leaves 0, which
            // OnScene ignores.
            int.TryParse(number, out value);
            this.Number = value;

            // クリアフラグ
            string stageclear = PublicMethod.StringBuild("ステージ", Number, "_クリア");
            is_clear = PlayerPrefs.GetInt(stageclear, 0) == 1;
            // The collider is enabled only when the stage's own "ステージN_クリア" value is exactly 1.
            IsCollider = is_clear;

            //クリアしていたらreturn
            if (is_clear)
                return;

            //UIsprite,Uilabelをすべてグレー指定

            UI2DSprite sprite = cache_gameobj.GetComponent<UI2DSprite>();

            if(sprite != null)
                sprite.SetColor(Color.gray);

            // Child labels are grayed in name order, but the order has no effect on the result.
            foreach(Transform t in cache_gameobj.transform.Cast<Transform>().OrderBy(t => t.name))
            {
                UILabel label = t.GetComponent<UILabel>();
                if(label != null)
                {
                    label.color = Color.gray;
                }

            }

        }

        public void OnScene()
        {
            // 押してない扱い
            if (Number >= 1)
            {
                AudioController.Play("タップ");
                // The scene name uses two digits: Number 5 loads "Stage05" and 12 loads "Stage12".
                string stage = PublicMethod.StringBuild("Stage", Number.ToString("d2"));

                StartCoroutine(Singleton<FadeManager>.Instance.Darkly(stage));
            }
        }


    }

}
