/*
 * Forwards business, design and progression events unchanged to the static GameAnalytics SDK
 * calls, so callers depend only on the ICustomAnalytics interface; received conversion data is
 * only written to the log.
 */
using UnityEngine;
using GameAnalyticsSDK;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour, ICustomAnalytics {

    public void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
    {
        GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(currency, amount, itemType, itemId, cartType, receipt, signature);
    }

    public void NewDesignEvent(string message)
    {
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(message);
    }

    public void NewProgressionEvent(LevelStatus levelStatus, string levelName)
    {
        // The cast maps each LevelStatus to the GAProgressionStatus with the same underlying
        // value, so both enums must keep matching values.
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent((GameAnalyticsSDK.GAProgressionStatus)levelStatus, levelName);
    }

    public void InitializeSDK()
    {
    }

    public void didReceiveConversionData(string conversionData)
    {
        print("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData);
    }

    public void TrackRichEvent(string eventName, Dictionary<string, string> purchaseEvent)
    {
    }
}
