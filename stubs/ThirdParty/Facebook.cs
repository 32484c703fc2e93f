// Stand-in for the Facebook SDK: Init calls back at once and app events are kept in a list, nothing is sent.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public static class AppEventName
	{
		public const string AchievedLevel = "AchievedLevel";
	}

	public static class AppEventParameterName
	{
		public const string Level = "Level";
		public const string ContentID = "ContentID";
		public const string Currency = "Currency";
	}

	/// <summary>One call kept by FB: name is the event name, "Purchase" for LogPurchase or "ActivateApp".</summary>
	public class LoggedAppEvent
	{
		public string name;
		public float? valueToSum;
		public string currency;
		public Dictionary<string, object> parameters;
	}

	public static class FB
	{
		public static List<LoggedAppEvent> LoggedEvents = new List<LoggedAppEvent>();

		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp()
		{
			LoggedEvents.Add(new LoggedAppEvent { name = "ActivateApp" });
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			LoggedEvents.Add(new LoggedAppEvent { name = logEvent, valueToSum = valueToSum, parameters = parameters });
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			LoggedEvents.Add(new LoggedAppEvent { name = "Purchase", valueToSum = logPurchase, currency = currency, parameters = parameters });
		}
	}
}
