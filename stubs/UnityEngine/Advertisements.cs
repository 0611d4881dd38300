// Stand-in for UnityEngine.Advertisements (Unity Ads): once initialized an ad is always ready and
// a shown ad is watched to the end (ShowResult.Finished, reported at once). Tests may set
// TestNoAds: then no ad is ready and Show reports Failed.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		public static bool TestNoAds;
		static bool initialized;

		public static void Initialize(string gameId) { initialized = true; }

		public static bool IsReady() { return initialized && !TestNoAds; }

		public static void Show(ShowOptions options) {
			ShowResult result = IsReady() ? ShowResult.Finished : ShowResult.Failed;
			if (options != null && options.resultCallback != null) { options.resultCallback(result); }
		}
	}
}
