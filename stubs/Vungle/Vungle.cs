// Stands in for the Vungle ads plug-in: the ad service isn't rebuilt, so no ad is ever available,
// unless a test sets TestAdAvailable; then an ad is available and plays to a completed view.
using System;
using System.Collections.Generic;

public class AdFinishedEventArgs
{
	public bool IsCompletedView { get; set; }
}

public static class Vungle
{
	// Set only by a test's own call.
	public static bool TestAdAvailable { get; set; }

	public static event Action<bool> adPlayableEvent;
	public static event Action<AdFinishedEventArgs> onAdFinishedEvent;

	public static void init(string androidAppId, string iosAppId, string winAppId)
	{
	}

	public static bool isAdvertAvailable()
	{
		return TestAdAvailable;
	}

	public static void playAdWithOptions(Dictionary<string, object> options)
	{
		if (TestAdAvailable)
			onAdFinishedEvent?.Invoke(new AdFinishedEventArgs { IsCompletedView = true });
	}
}
