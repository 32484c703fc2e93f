using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fuel shop: shows the fuel and the time to the next unit, fills the tank or buys unlimited fuel
/// for credits, and gives fuel for a rewarded video once the fuel countdown allows.
/// </summary>
public class FuelPopup : GenericPopup {

	public Text fuelText;
	public Text timeText;
	public Text refillPriceText;
	public Text unlimitedPriceText;
	public Button videoRewardButton;

	private int rewardPrize = 1;

	public override void Start () {
		base.Start ();
		refillPriceText.text = GameStatus.fullRefillPrice.ToString ();
		unlimitedPriceText.text = GameStatus.unlimitedEnergyPrice.ToString ();
	}

	void Update () {
		EnergyManager energyManager = GameManager.Instance.EnergyManagerRef;
		if (GameStatus.UnlimitedRefill) {
			fuelText.text = "Unlimited";
			timeText.text = energyManager.GetReverseTimeUnlimited ();
		} else {
			fuelText.text = GameStatus.Energy + "\\" + GameStatus.EnergySlots;
			timeText.text = GameStatus.Energy < GameStatus.EnergySlots ? energyManager.GetReverseTimeToNextEnergy () : "FULL";
		}
		videoRewardButton.interactable = Advertisements.Instance.IsRewardVideoAvailable () && GameManager.Instance.CountdownManager.FuelVideoRewardAvailable ();
	}

	public override void PerformClickActionsPopup (GameObject button) {
		base.PerformClickActionsPopup (button);
		// A full tank or unlimited fuel has nothing to refill.
		if (button.name == "RefillButton" && GameStatus.Energy < GameStatus.EnergySlots && !GameStatus.UnlimitedRefill) {
			BuyWithCredits (GameStatus.fullRefillPrice, false);
		}
		if (button.name == "UnlimitedButton") {
			BuyWithCredits (GameStatus.unlimitedEnergyPrice, true);
		}
		if (button.name == "VideoRewardButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			videoRewardButton.interactable = false;
			GameManager.Instance.CountdownManager.RestartCounterForFuelVideoReward ();
			Advertisements.Instance.ShowRewardedVideo (VideoRewardWasSeen);
		}
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			ClosePopup (true, null);
		}
	}

	/// <summary>
	/// Pays the price in credits and fills the tank or turns unlimited fuel on; short of credits,
	/// NotEnoughHardCurrencyPopup opens instead.
	/// </summary>
	void BuyWithCredits (int price, bool unlimited) {
		if (GameStatus.TotalHardCurrency < price) {
			SoundLoader.AddFxSound (SoundNames.ButtonLocked, false);
			AssetsLoader.Load (PopupNames.NotEnoughHardCurrencyPopup.ToString ());
			return;
		}
		SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
		GameStatus.TotalHardCurrency -= price;
		if (unlimited) {
			GameManager.Instance.EnergyManagerRef.UpdateUnlimitedEnergy (true);
		} else {
			GameManager.Instance.EnergyManagerRef.UpdateEnergy (GameStatus.EnergySlots);
		}
		GameStatus.SaveGameStatus ();
	}

	void VideoRewardWasSeen (bool complete) {
		if (complete) {
			GameManager.Instance.EnergyManagerRef.UpdateEnergy (rewardPrize);
		}
	}
}
