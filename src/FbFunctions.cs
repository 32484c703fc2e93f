using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Passes app activation and analytics events on to the Facebook SDK. GameManager calls
/// ActivateApp at start, which initializes the SDK before any event is sent.
/// </summary>
public class FbFunctions : MonoBehaviour {

	/// <summary>
	/// Initializes the SDK on the first call and activates the app once it is ready.
	/// </summary>
	public void ActivateApp()
	{
		if(FB.IsInitialized) {
			FB.ActivateApp();
		}
		else {
			FB.Init(FB.ActivateApp);
		}
	}

	/// <summary>
	/// Standard achieved-level event, with the level number and the level name as content id.
	/// </summary>
	public void LogAchievedLevelEvent(int levelNumber, string levelName)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters[AppEventParameterName.Level] = levelNumber.ToString();
		parameters[AppEventParameterName.ContentID] = levelName;
		LogEvent(AppEventName.AchievedLevel, parameters);
	}

	/// <summary>
	/// Purchase of price in currency.
	/// </summary>
	public void LogPurchase(string storeID, int price, string currency)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters[AppEventParameterName.ContentID] = storeID;
		parameters[AppEventParameterName.Currency] = currency;
		FB.LogPurchase((float)price, currency, parameters);
	}

	/// <summary>
	/// Custom event sent when the credits video reward is requested.
	/// </summary>
	public void LogRewardCreditsEvent()
	{
		LogEvent("RewardCreditsVideo", new Dictionary<string, object>());
	}

	/// <summary>
	/// Custom event sent when a credits purchase has been granted.
	/// </summary>
	public void LogPurchaseSuccessEvent(string productName)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters[AppEventParameterName.ContentID] = productName;
		LogEvent("PurchaseSuccess", parameters);
	}

	void LogEvent(string eventName, Dictionary<string, object> parameters)
	{
		FB.LogAppEvent(eventName, (float?)null, parameters);
	}
}
