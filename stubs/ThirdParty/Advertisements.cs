// Stand-in for the ad service: no ad is shown; a rewarded video counts as watched at once, and the shows are counted for tests.
using System;
using UnityEngine.Events;

/// <summary>
/// The game's ICustomAds names other members (InitializeAds, ShowRewardVideo, ...) and lives in the
/// game assembly, so this class does not implement it. ShowBanner takes System.Enum because the
/// game's BannerPosition is in the game assembly too.
/// </summary>
public class Advertisements
{
	static Advertisements instance;

	public static Advertisements Instance
	{
		get
		{
			if (instance == null) instance = new Advertisements();
			return instance;
		}
	}

	public static int InterstitialsShown;
	public static int RewardedVideosShown;

	public bool Initialized { get; private set; }
	public bool BannerShown { get; private set; }
	/// <summary>Where the banner was last shown; null before any ShowBanner.</summary>
	public Enum ShownBannerPosition { get; private set; }

	public void Initialize() { Initialized = true; }

	public void ShowBanner(Enum position)
	{
		BannerShown = true;
		ShownBannerPosition = position;
	}

	public void HideBanner() { BannerShown = false; }

	public bool IsRewardVideoAvailable() { return true; }

	/// <summary>Calls completeMethod(true) at once, before this returns.</summary>
	public void ShowRewardedVideo(UnityAction<bool> completeMethod)
	{
		RewardedVideosShown++;
		if (completeMethod != null) completeMethod(true);
	}

	public void ShowInterstitial() { InterstitialsShown++; }
}
