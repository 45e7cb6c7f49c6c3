// Stand-in for the objects the Unity scenes carry that live on across scene loads: the FadeManager
// and the AdManager (both keep themselves with DontDestroyOnLoad). Every scene builder calls
// Ensure(); they are made once, on the first scene, and found again afterwards.
using UnityEngine;

public static class Persistent
{
	public static void Ensure()
	{
		if (Singleton<FadeManager>.Instance == null)
			new GameObject("FadeManager").AddComponent<FadeManager>();
		if (Singleton<AdManager>.Instance == null)
			new GameObject("AdManager").AddComponent<AdManager>();
	}

	/// <summary>The scene's main camera (Camera.main, the ad camera and the stage's view camera).</summary>
	public static Camera MainCamera()
	{
		var cam = SceneKit.Add<Camera>("Main Camera", null);
		cam.gameObject.tag = "MainCamera";
		return cam;
	}
}
