// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements) and the nend ad plug-in
// (NendUnityPlugin.AD). No ad network is reached: an ad "plays" by printing a line, and a
// video ad answers that it was watched to the end.
using System;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		private static bool initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId, bool testMode) { initialized = true; }

		public static bool isReady() { return initialized; }

		public static void Show(string placementId, ShowOptions showOptions)
		{
			Console.WriteLine("[ads] video ad played");
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(ShowResult.Finished);
		}
	}
}

namespace NendUnityPlugin.AD
{
	public class NendAdIcon : MonoBehaviour
	{
		public void Show() { Console.WriteLine("[nend] icon shown"); }
		public void Hide() { Console.WriteLine("[nend] icon hidden"); }
	}

	public class NendAdInterstitial
	{
		public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();
		public void Load(string apiKey, string spotId) { }
		public void Show() { Console.WriteLine("[nend] interstitial shown"); }
	}
}
