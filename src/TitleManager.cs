/*
 * Runs the title screen. Awake shows the osusume object. Start shows the fade and the loading
 * indicator, displays the act package when EnableDisplay allows it and starts the title music,
 * then fades in and shows the bottom banner. The start and select buttons hide the escape banner,
 * play the tap sound and fade out to Stage01 or StageSelect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleManager : MonoBehaviour
{
    /// <summary>
    /// アクト杯のprefab
    /// </summary>
    [SerializeField]
    ActPackage actpackage;

    [SerializeField]
    AdEscapeBaner escape;

    [SerializeField]
    GameObject osusume;

    void Awake()
    {
        osusume.SetActive(true);
    }

    // Use this for initialization
    IEnumerator Start()
    {
        FadeManager.SetActive(true , 1);
        FadeManager.LoadingStart();

        // アクト杯に登録したらならない
        if (actpackage.EnableDisplay())
            actpackage.Display();

        AudioController.PlayMusic("タイトル");
        FadeManager.LoadingStop();

        yield return StartCoroutine(Singleton<FadeManager>.Instance.Brightly());

        // ad押したらならない
        if (!AdManager.IsAd && Singleton<AdManager>.Instance != null)
        {
            // The banner is shown only when AdManager.IsAd is false and an AdManager instance
            // exists, and only after the fade-in completes.
            Singleton<AdManager>.Instance.BannerShow("下段バナー");
        }

    }

    #region Buttons
    /// <summary>
    /// アクト杯を終了する
    /// </summary>
    public void OnActPackageClose()
    {
        AudioController.Play("閉じる");
        actpackage.Close();
    }

    /// <summary>
    /// 準備ができたか/戻るボタン
    /// </summary>
    public void OnStart()
    {
        escape.Hide();
        OnTapSound();
        // Only the start button shows the now-loading label before the fade.
        NGUIExtention.SetActive(Singleton<FadeManager>.Instance.NowLoadingLabel, true);
        StartCoroutine(Singleton<FadeManager>.Instance.Darkly("Stage01"));
    }

    /// <summary>
    /// ステージ選択に切り替え
    /// </summary>
    public void OnSelect()
    {
        escape.Hide();
        OnTapSound();
        StartCoroutine(Singleton<FadeManager>.Instance.Darkly("StageSelect"));
    }

    /// <summary>
    /// タップ効果音
    /// </summary>
    public void OnTapSound()
    {
        AudioController.Play("タップ");
    }


    #endregion
}
