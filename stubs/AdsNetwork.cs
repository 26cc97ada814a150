// Stand-in for the AdsNetwork ad service: prints the network asked for; a rewarded ad is always
// watched to its end, and its reward is raised.
using System;

public static class AdsNetwork
{
	public static event Action IncentiveAdReward;

	public static void ShowNonIncentiveAd (string network, params bool[] options)
	{
		Console.WriteLine ("Ad " + network);
	}

	public static void ShowIncentiveAd (string network)
	{
		Console.WriteLine ("Rewarded ad " + network);
		IncentiveAdReward?.Invoke ();
	}
}
