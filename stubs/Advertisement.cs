// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): an ad is ready once the service is
// initialised, unless a test says none is; a shown ad ends Finished, or as a test set for the next show.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static bool noAdReady;
		public static ShowResult nextResult = ShowResult.Finished;
		static bool initialized;

		public static void Initialize(string appId, bool testMode) { initialized = true; }
		public static bool isReady(string zoneId = null) { return initialized && !noAdReady; }

		public static void Show(string zoneId, ShowOptions options) {
			ShowResult result = nextResult;
			nextResult = ShowResult.Finished;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}

		public static void Reset() { initialized = noAdReady = false; nextResult = ShowResult.Finished; }
	}
}
