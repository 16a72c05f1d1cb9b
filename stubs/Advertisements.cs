// Stand-in for the Unity Ads package (UnityEngine.Advertisements), an ad service that can't be had
// here: it prints the ad it shows; a video is always ready and is watched to its end.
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
		public static void Initialize(string appId) { }
		public static bool IsReady() { return true; }
		public static void Show() { Show(null); }

		public static void Show(ShowOptions options)
		{
			Console.WriteLine("[ad] video shown, watched to its end");
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
