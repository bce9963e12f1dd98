// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt: an ad is
// always ready, and showing one ends at once as the host set for the next ad (Finished by default).
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		public static ShowResult nextResult = ShowResult.Finished;

		public static bool IsReady (string placementId) {
			return true;
		}

		public static void Show (string placementId, ShowOptions options) {
			ShowResult result = nextResult;
			nextResult = ShowResult.Finished;
			options.resultCallback (result);
		}
	}
}
