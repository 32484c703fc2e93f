/*
 * Analytics provider contract: SDK setup, free-text design events, level progression by
 * LevelStatus and name, Google Play purchase records with receipt and signature, and named events
 * carrying string pairs.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ICustomAnalytics
{
    void NewDesignEvent(string message);
    void NewProgressionEvent(LevelStatus levelStatus, string levelName);
    void NewBusinessEventGooglePlay( string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature );
    void InitializeSDK();

    void TrackRichEvent(string eventName, Dictionary<string, string> purchaseEvent);
}
