// Stand-in for the Google Analytics plug-in: prints each hit it would send.
using System;

public enum GoogleAnalyticsHitType { EVENT }

public static class GoogleAnalytics
{
	public static readonly GoogleAnalyticsClient Client = new GoogleAnalyticsClient();
}

public class GoogleAnalyticsClient
{
	private string category, action;

	public void SendScreenHit(string screen) { Console.WriteLine("[analytics] screen " + screen); }
	public void CreateHit(GoogleAnalyticsHitType type) { category = action = null; }
	public void SetEventCategory(string value) { category = value; }
	public void SetEventAction(string value) { action = value; }
	public void Send() { Console.WriteLine("[analytics] event " + category + " / " + action); }
}
