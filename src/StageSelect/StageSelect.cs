/*
 * Runs the stage-select screen. Start shows the loading indicator, runs Init on every SceneLabel
 * under stage and collects them, then stops loading and fades in. OnTitle fades out to the Title
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace StageSelect
{

    /// <summary>
    /// ステージセレクト画面
    /// </summary>
    public class StageSelect : MonoBehaviour
    {

        [SerializeField]
        Transform stage;

        SceneLabel cache_mapicon;

        List<SceneLabel> stagelist = new List<SceneLabel>();



        IEnumerator Start()
        {
            FadeManager.LoadingStart();

            foreach (SceneLabel mapicon in stage.GetComponentsInChildren<SceneLabel>())
            {
                {
                    mapicon.Init();
                }
                // The Contains check skips labels already in the list.
                if (!stagelist.Contains(mapicon))
                    stagelist.Add(mapicon);
                }

            FadeManager.LoadingStop();

            yield return StartCoroutine(Singleton<FadeManager>.Instance.Brightly());

        }

        public void OnTitle()
        {
            AudioController.Play("タップ");
            StartCoroutine(Singleton<FadeManager>.Instance.Darkly("Title"));
        }
    }

}
