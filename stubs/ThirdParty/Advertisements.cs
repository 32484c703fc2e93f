// Stand-in for the ad service: no ad is shown; what it is told goes to the log, a rewarded video counts as watched on the next frame, and the shows are counted for tests.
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

	public bool BannerShown { get; private set; }

	public void Initialize() { }

	public void ShowBanner(Enum position)
	{
		BannerShown = true;
		UnityEngine.Debug.Log("ad: banner shown, " + position);
	}

	public void HideBanner()
	{
		BannerShown = false;
		UnityEngine.Debug.Log("ad: banner hidden");
	}

	public bool IsRewardVideoAvailable() { return true; }

	/// <summary>The video plays for a frame and then counts as watched: completeMethod(true) runs on the next frame.</summary>
	public void ShowRewardedVideo(UnityAction<bool> completeMethod)
	{
		RewardedVideosShown++;
		new UnityEngine.GameObject("RewardedVideo").AddComponent<RewardedVideo>().done = completeMethod;
	}

	public void ShowInterstitial()
	{
		InterstitialsShown++;
		UnityEngine.Debug.Log("ad: interstitial shown");
	}

	class RewardedVideo : UnityEngine.MonoBehaviour
	{
		public UnityAction<bool> done;

		void Start()
		{
			UnityEngine.Debug.Log("ad: rewarded video watched");
			if (done != null) done(true);
			Destroy(gameObject);
		}
	}

}
