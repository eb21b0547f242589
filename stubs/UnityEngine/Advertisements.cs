// Stands in for Unity Ads: the ad service isn't rebuilt, so no ad is ever ready and Show answers
// Failed, unless a test sets TestAdReady; then an ad is ready and plays to Finished.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		// Set only by a test's own call.
		public static bool TestAdReady { get; set; }

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return TestAdReady;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			options?.resultCallback?.Invoke(TestAdReady ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}
