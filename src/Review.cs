/*
 * Handles the review prompt. OnReview saves a "レビュー" flag of 1, opens the URL that Start read from
 * PlayerPrefs, and hides obj, while OnLaterReview only hides it.
 */
using UnityEngine;

public class Review : MonoBehaviour {


    [SerializeField]
    GameObject obj;

    string url;

    void Start()
    {
        url = PlayerPrefs.GetString("reviewurl");
    }
    /// <summary>
    /// レビュー処理
    /// </summary>
    public void OnReview()
    {
        PlayerPrefs.SetInt("レビュー", 1);
        Application.OpenURL(url);
        obj.SetActive(false);
    }

    /// <summary>
    /// 後で
    /// </summary>
    public void OnLaterReview()
    {
        obj.SetActive(false);
    }
}
