// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt: a video
// "plays" at once and the viewer's result goes to the callback (Finished unless the start or a
// test sets viewerResult; Failed when not initialised).
using System;

namespace UnityEngine.Advertisements {

	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;
		public static ShowResult viewerResult = ShowResult.Finished;
		public static bool isSupported => true;
		public static bool allowPrecache;

		public static void Initialize(string appId, bool testMode) {
			initialized = true;
		}

		public static bool isReady(string zoneId) => initialized;

		public static void Show(string zoneId, ShowOptions options) {
			var result = initialized ? viewerResult : ShowResult.Failed;
			Debug.Log("[ads] video " + zoneId + ": " + result);
			options.resultCallback(result);
		}
	}
}
