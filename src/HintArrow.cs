using UnityEngine;
using System.Collections;

/// <summary>
/// ヒント矢印の動き
/// </summary>
public class HintArrow : MonoBehaviour
{
    /// <summary>
    /// 矢印Cache用Sprite
    /// </summary>
    public UISprite ArrowSprite { get; private set; }

    /// <summary>
    /// 矢印本体
    /// </summary>
    [SerializeField]
    Transform hintarrow;

    /// <summary>
    /// 矢印の置いておく場所
    /// </summary>
    [SerializeField]
    Transform[] hintarrow_point;

    /// <summary>
    /// 管理用カウンター
    /// </summary>
    int count = 0;

    /// <summary>
    /// 矢印の最終値をキャッシュ
    /// </summary>
    int maxpoint = 0;

    /// <summary>
    /// 矢印本体のアクティブ
    /// </summary>
    public bool IsArrowActive
    {
        get
        {
            return cachegameobj.activeSelf;
        }
        set
        {
            cachegameobj.SetActive(value);
        }
    }

    /// <summary>
    /// 矢印本体のオブジェクト
    /// </summary>
    GameObject cachegameobj;

    void Awake()
    {
        // 矢印初期化
        cachegameobj = hintarrow.gameObject;
        IsArrowActive = false;
        ArrowSprite = hintarrow.GetComponent<UISprite>();
        // maxpoint is the last valid index; with an empty point array it is -1 and the arrow never
        // moves.
        maxpoint = hintarrow_point.Length-1;
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 矢印の移動
    /// </summary>
    public IEnumerator SetPoint()
    {
        // Each call moves the arrow to the next point; after the last point further calls do
        // nothing.
        if (count <= maxpoint)
        {
            SetPoint(count);
            count++;
        }
        yield return null;
    }

    public void SetPoint(int pointid)
    {
        // Only an upper bound is checked, so a negative id must not be passed.
        if (pointid <= maxpoint)
        {
            IsArrowActive = true;
            // The arrow is parented to the point, so it takes that point's position and rotation.
            hintarrow.parent = hintarrow_point[pointid];
            hintarrow.localPosition = Vector3.zero;
            hintarrow.localRotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// 矢印の非表示
    /// </summary>
    /// <returns></returns>
    public IEnumerator IHintArrowInActive()
    {
        // Hiding waits one frame.
        yield return null;
        this.IsArrowActive = false;
    }
}
