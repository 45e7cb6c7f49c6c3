// Stand-in for Audio Toolkit's AudioController and AudioObject: plays nothing, reports each sound
// and music request through Host.Say ("sound: NAME", "music: NAME", "music: stop", "music: volume ...").
using System.Globalization;
using UnityEngine.StandIn;

public class AudioObject
{
	/// <summary>Length of the clip in seconds (no clip: a fixed short length).</summary>
	public float clipLength = 0.5f;
}

public static class AudioController
{
	public static AudioObject Play(string audioID)
	{
		Host.Say("sound: " + audioID);
		return new AudioObject();
	}

	public static AudioObject PlayMusic(string audioID)
	{
		Host.Say("music: " + audioID);
		return new AudioObject();
	}

	public static void StopMusic()
	{
		Host.Say("music: stop");
	}

	public static void StopMusic(float fadeOut)
	{
		StopMusic();
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		Host.Say("music: volume " + name + " " + volume.ToString(CultureInfo.InvariantCulture));
	}
}
