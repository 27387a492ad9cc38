// Stand-in for the Lobi ranking SDK (Kayac.Lobi.SDK): keeps the scores sent to each ranking in
// memory while the program runs, answers the callback by message, and prints the ranking it would
// present.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Kayac.Lobi.SDK
{
	public static class LobiCoreBridge
	{
		public static bool IsReady() { return true; }
	}

	public static class LobiRankingAPIBridge
	{
		internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

		public static void SendRanking(string gameObjectName, string callbackMethodName, string rankingId, long score)
		{
			scores[rankingId] = score;
			Console.WriteLine("[ranking] " + rankingId + " <- " + score);
			GameObject target = Engine.objects.FirstOrDefault(g => g.name == gameObjectName);
			if (target != null) target.SendMessage(callbackMethodName, "{\"success\":true}");
		}
	}

	public static class LobiRankingBridge
	{
		public static void PresentRanking()
		{
			foreach (KeyValuePair<string, long> s in LobiRankingAPIBridge.scores) Console.WriteLine("[ranking] " + s.Key + ": " + s.Value);
		}
	}
}
