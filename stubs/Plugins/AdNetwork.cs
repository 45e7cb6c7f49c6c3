// Stand-in for the ad network's SDK: its own full-screen screens (interstitial, more apps, the ad on
// resume) are not here; showing one only reports it, so the player prints "ad: NAME".
using UnityEngine.StandIn;

public static class AdNetwork
{
	public static void Show(string screen)
	{
		Host.Say("ad: " + screen);
	}
}
