// Stand-in for the Vungle Unity SDK (legacy static API): online, a video ad is always available and,
// shown, reports started and then fully viewed on later frames; offline, none is available. No real ads.
using System;
using UnityEngine;

public static class Vungle
{
	const double AdLength = 30;

	public static event Action onAdStartedEvent;
	public static event Action<double, double> onAdViewedEvent;

	public static bool isAdvertAvailable()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static void displayAdvert(bool showCloseButtonOnIncentivized)
	{
		if (!isAdvertAvailable()) return;
		StandIns.Later.Run(1, () => onAdStartedEvent?.Invoke());
		StandIns.Later.Run(30, () => onAdViewedEvent?.Invoke(AdLength, AdLength));
	}
}
