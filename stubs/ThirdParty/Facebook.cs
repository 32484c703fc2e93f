// Stand-in for the Facebook SDK: Init calls back at once and app events are written to the log, nothing is sent.
using System.Collections.Generic;
using System.Linq;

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

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp()
		{
			Log("ActivateApp", null, null);
		}

		/// <summary>
		/// This stub logs events even before Init; the real SDK throws when FB.Init has not been
		/// called.
		/// </summary>
		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Log(logEvent, valueToSum, parameters);
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			Log("Purchase " + currency, logPurchase, parameters);
		}

		static void Log(string name, float? value, Dictionary<string, object> parameters)
		{
			string values = parameters == null ? "" : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
			UnityEngine.Debug.Log("Facebook event: " + name + (value == null ? "" : " " + value) + values);
		}
	}
}
