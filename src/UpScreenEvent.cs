/*
 * Collects every UIEventTrigger found on this object's children, down to five levels deep, into a
 * dictionary keyed by the child's name with spaces removed. Init must run before EventTrigger or
 * CacheGameObject is read. UpScreenGroup calls Init right after it creates each close-up view. It
 * then binds handlers through EventTrigger and looks objects up by name.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

/// <summary>
/// アップ画面管理クラス
/// </summary>
[RequireComponent(typeof(UIEventTrigger))]
public class UpScreenEvent : MonoBehaviour
{
    /// <summary>
    /// スクリーンイベント
    /// </summary>
    public Dictionary<string, UIEventTrigger> EventTrigger { get { return eventtrigger; } }
    private Dictionary<string, UIEventTrigger> eventtrigger = new Dictionary<string, UIEventTrigger>();

    /// <summary>
    /// キャッシュ
    /// </summary>
    public GameObject CacheGameObject { get; private set; }
    /// <summary>
    /// キャッシュ
    /// </summary>
    public Transform CacheTransform { get; private set; }


    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        CacheGameObject = gameObject;
        CacheTransform = transform;

        // Children at each level are walked in name order, depth first. If two triggers share a
        // name once spaces are stripped, the one reached first keeps the key. This object's own
        // trigger and anything deeper than five levels are never added.
        foreach (Transform objA in CacheTransform.Cast<Transform>().OrderBy(t => t.name))
        {
            AddList(objA);

            foreach (Transform objB in objA.Cast<Transform>().OrderBy(t => t.name))
            {
                AddList(objB);

                foreach (Transform objC in objB.Cast<Transform>().OrderBy(t => t.name))
                {
                    AddList(objC);

                    foreach (Transform objD in objC.Cast<Transform>().OrderBy(t => t.name))
                    {
                        AddList(objD);

                        foreach (Transform objE in objD.Cast<Transform>().OrderBy(t => t.name))
                        {
                            AddList(objE);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// リストに追加
    /// </summary>
    /// <param name="obj"></param>
    private void AddList(Transform obj)
    {
        UIEventTrigger et = obj.GetComponent<UIEventTrigger>();
        if (et != null)
        {
            // Spaces are removed from the key, so a child named "Door A" is stored as "DoorA".
            // Lookups must use that form.
            var objname = obj.name.Replace(" ", string.Empty);
            if (!eventtrigger.ContainsKey(objname))
            {
                eventtrigger.Add(objname, et);
            }
        }
    }
}
