/*
 * Gives static lookups of scene order from a settings list. The static constructor creates a
 * persistent GameObject that hosts the component and loads the list. Init records the loaded
 * scene's name and index, and the two scene-name properties fall back to "Title" and "None".
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneManager : MonoBehaviour {
	
	public static int MaxSceneCount
	{get; private set;}
	
	public static int NowSceneID
	{get; private set;}
	
	public static string FirstSceneName
	{
		get {
			return _FirstSceneName();
		}
	}
	
	public static string NowSceneName
	{get; private set;}
	
	public static string NextSceneName
	{
		get {
			return _NextSceneName();
		}
	}
	
	private static readonly MonoBehaviour mMonoBehaviour;
	private static List<string> data;
	
	static SceneManager()
	{
		// The static constructor runs on first use of any static member, which is when this object
		// is created and the settings load.
		GameObject instance = new GameObject("SceneManager");
		mMonoBehaviour = instance.AddComponent<SceneManager>();
		DontDestroyOnLoad(instance);
		
		GameDataExtension.LoadSetting();
		data = GameDataExtension.Data.SceneList;
	}
	
	public static void Init()
	{
		NowSceneName = Application.loadedLevelName;
		// -1 marks a scene that is absent from the list, and NextSceneName then returns "None".
		NowSceneID = -1;
		MaxSceneCount = data.Count;
		for(int i = 0;i < data.Count;i++)
		{
			if(data[i] == NowSceneName)
			{
				NowSceneID = i;
				break;
			}
		}
	}
	
	private static string _FirstSceneName()
	{
		string sceneName = "Title";
		if(data.Count > 0){
			sceneName = data[0];
		}
		return sceneName;
	}
	
	private static string _NextSceneName()
	{
		string sceneName = "None";
		int id = NowSceneID + 1;
		// With three scenes and NowSceneID 2, id 3 is not below 3, so the result is "None".
		if(data.Count > 0 && NowSceneID >= 0 && id < data.Count){
			sceneName = data[id];
		}
		return sceneName;
	}
}
