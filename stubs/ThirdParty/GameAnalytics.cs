// Stand-in for the GameAnalytics SDK: events are kept in a list, nothing is sent.
using System.Collections.Generic;

namespace GameAnalyticsSDK
{
	/// <summary>Same order as the game's LevelStatus, which is cast to it.</summary>
	public enum GAProgressionStatus
	{
		Start,
		Complete,
		Fail
	}

	public static class GameAnalytics
	{
		/// <summary>Every event sent, e.g. "Design:Shop:Succes" or "Progression:Start:Level1".</summary>
		public static List<string> Events = new List<string>();

		public static void NewDesignEvent(string eventName)
		{
			Events.Add("Design:" + eventName);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
		{
			Events.Add("Progression:" + progressionStatus + ":" + progression01);
		}

		/// <summary>Kept as "Business:currency:amount:itemType:itemId:cartType"; receipt and signature are dropped.</summary>
		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Events.Add("Business:" + currency + ":" + amount + ":" + itemType + ":" + itemId + ":" + cartType);
		}
	}
}
