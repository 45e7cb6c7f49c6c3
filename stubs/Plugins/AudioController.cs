// Stand-in for Audio Toolkit's AudioController and AudioObject: plays nothing, reports each sound
// and music request through Host.Say ("sound: NAME", "music: NAME", "music: stop", "music: volume ...";
// a category's volume only when it changes).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.StandIn;

public class AudioObject
{
	/// <summary>Length of the clip in seconds (no clip: a fixed short length).</summary>
	public float clipLength = 0.5f;
}

public static class AudioController
{
	// カテゴリーの音量（未設定は 1）
	static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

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
		float before;
		if (!volumes.TryGetValue(name, out before)) before = 1f;
		volumes[name] = volume;
		if (before != volume)
			Host.Say("music: volume " + name + " " + volume.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>For a fresh game (the player's start): every category back to volume 1.</summary>
	public static void ResetVolumes()
	{
		volumes.Clear();
	}
}
