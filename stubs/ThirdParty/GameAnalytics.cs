// Stand-in for the GameAnalytics SDK: events are written to the log, nothing is sent.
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
		public static void NewDesignEvent(string eventName)
		{
			Log("Design:" + eventName);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01)
		{
			Log("Progression:" + progressionStatus + ":" + progression01);
		}

		/// <summary>Logged as "Business:currency:amount:itemType:itemId:cartType"; receipt and signature are dropped.</summary>
		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
			Log("Business:" + currency + ":" + amount + ":" + itemType + ":" + itemId + ":" + cartType);
		}

		static void Log(string analyticsEvent)
		{
			UnityEngine.Debug.Log("GameAnalytics event: " + analyticsEvent);
		}
	}
}
