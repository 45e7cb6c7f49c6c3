/*
 * ScriptableObject that holds the common and stage TextData sets and a scene name list. On every
 * enable it clears both TextData lists and then refills them through GameDataExtension from
 * Resources "Text/Stage" and "Text/Common". Clearing first keeps repeated enables from appending
 * duplicate entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameSetting : ScriptableObject
{
    [SerializeField]
    TextData commontext;

    [SerializeField]
    TextData stagetext;

    [SerializeField] 
    List<string> scenelist = new List<string>();

    public List<string> SceneList { get { return scenelist; } }

    public TextData CommonText { get { return commontext; } }

    public TextData StageText { get { return stagetext; } }
    void OnEnable()
    {
        Init();
    }

    /// <summary>
    /// ContextMenu lets the same rebuild run by hand from the inspector.
    /// </summary>
    [ContextMenu("Init")]
    void Init()
    {
        SceneNameEntry();

        CommonText.Init();

        StageText.Init();

        GameDataExtension.LoadResourceStageText("Text/Stage");

        GameDataExtension.LoadResourceCommonText("Text/Common");
    }

    void SceneNameEntry()
    {

    }
}

[Serializable]
public class SceneData
{
    List<string> scenelist = new List<string>();

    public List<string> SceneList { get { return scenelist; } }

    public void Init()
    {
        foreach (var s in SceneList)
        {
            Debug.Log("SceneData->" + s);
        }
    }
}
