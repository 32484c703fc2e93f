using UnityEngine;

/// <summary>
/// Shown instead of the map when the game runs from start: shows an interstitial when its
/// countdown allows, then closes and loads the map.
/// </summary>
public class InterstitialPopup : GenericPopup {

	public override void Start () {
		base.Start ();
		Invoke ("ShowInterstitial", 1f);
	}

	void ShowInterstitial () {
		if (GameManager.Instance.CountdownManager.InterstitialAvailable ()) {
			Advertisements.Instance.ShowInterstitial ();
			GameManager.Instance.CountdownManager.RestartCounterForInterstitial ();
		}
		ClosePopup (true, () => AssetsLoader.Load (GameStatus.GetRequiredInterface (), LoadingType.Interface));
	}
}
