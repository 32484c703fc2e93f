/*
 * Tracks four separate cooldowns, one for interstitials and three for video rewards. Each is a
 * count of seconds that grows every frame once InitializeCountdownManager has run, and it counts
 * as available when it reaches its minute limit. Restarting a counter sets it to zero, and the
 * shop counter's fill ratio is pushed to ShopCoinsPopup about once a second.
 */
using UnityEngine;
using PsychoticLab;

public class CountdownManager : MonoBehaviour {

	bool timersWasSet;

	float timeForInterstitial;
    float timeForShopVideoReward;
    float timeForFuelVideoReward;
    float timeForCreditsVideoReward;

	float minutesForInterstitial=5;
    float minutesForShopVideoReward = 5;
    float minutesForFuelVideoReward = 5;
    float minutesForCredistVideoReward = 5;

    public void InitializeCountdownManager()
	{
		// Counters start at their full limit (5 × 60 = 300 seconds), so every reward is available
		// right after initialization until its counter is first restarted.
		timeForInterstitial = minutesForInterstitial*60;
        timeForShopVideoReward = minutesForShopVideoReward*60;
        timeForFuelVideoReward = minutesForFuelVideoReward*60;
        timeForCreditsVideoReward = minutesForCredistVideoReward*60;
		timersWasSet = true;

        // Sends elapsed/limit every 0.95 s. The ratio is not clamped: 450 s against a 300 s limit
        // gives 1.5.
        InvokeRepeating("TriggerVideoRewardBarFromShop",0.95f,0.95f);

	}


    void TriggerVideoRewardBarFromShop()
    {
        ShopCoinsPopup.TriggerUpdateVideoRewardBarEvent(timeForShopVideoReward/(minutesForShopVideoReward*60));
    }

    public float GetCreditsShopBarValue()
    {
        return (timeForCreditsVideoReward/(minutesForCredistVideoReward*60));
    }


	void Update()
	{
		// Nothing counts before initialization.
		if (timersWasSet) 
		{
			timeForInterstitial += Time.deltaTime;
            timeForShopVideoReward += Time.deltaTime;
            timeForFuelVideoReward += Time.deltaTime;
            timeForCreditsVideoReward += Time.deltaTime;
        }
	}

    public void RestartCounterForCreditsVideoReward()
    {
        timeForCreditsVideoReward = 0;
    }

	public void RestartCounterForInterstitial()
	{
		timeForInterstitial = 0;
	}

    public void RestartCounterForShopVideoReward()
    {
        timeForShopVideoReward=0;
    }

    public void RestartCounterForFuelVideoReward()
    {
        timeForFuelVideoReward = 0;
    }

    public bool InterstitialAvailable()
	{
		// Compares in minutes: 299 s gives 4.98, which is below 5, so false; 300 s gives exactly
		// 5, so true.
		if ((timeForInterstitial / 60) >= minutesForInterstitial) 
		{
			return true;
		}

		return false;
	}

	public bool ShopVideorewardAvailable()
	{
        if ((timeForShopVideoReward / 60) >= minutesForShopVideoReward) 
		{
			return true;
		}

        return false;
	}

    public bool CreditsVideoRewardAvailable()
    {
        if ((timeForCreditsVideoReward / 60) >= minutesForCredistVideoReward)
        {
            return true;
        }

        return false;
    }

        public bool FuelVideoRewardAvailable()
    {
        if ((timeForFuelVideoReward / 60) >= minutesForFuelVideoReward)
        {
            return true;
        }

        return false;
    }

}
