// Stand-in for Unity Ads (UnityEngine.Advertisements): a rewarded video is always ready and reports that it was watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool IsReady(string placementId) => true;
		public static void Show(string placementId, ShowOptions options) { options?.resultCallback?.Invoke(ShowResult.Finished); }
	}
}
