/*
 * Popup for a one-time bundle that grants fixed amounts of coins and hard currency. Start fills
 * the texts, including a discount computed against the combined price of two other packs. It also
 * subscribes to the offer clock, whose ticks show the remaining time. A product button runs the
 * purchase through the Purchaser with the popup disabled until PurchaseComplete. Success credits
 * both currencies, marks the offer expired and raises the expiry event.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.Events;

public class SpecialOfferPopup : GenericPopup {

	[SerializeField]
	private ProductVariable product;

	[System.Serializable]
	public struct ProductVariable{
		public ShopProductNames name;
		public Text percentageOff;
		public Text valueReceivedCoins;
		public Text valueReceivedHardCurrency;
		public Text priceOld;
		public Text priceNew;
	}

	[SerializeField]
	private Text remainingTimeHours;
	[SerializeField]
	private Text remainingTimeMinutes;
	[SerializeField]
	private Text remainingTimeSeconds;

	/// //////////////////////////////
	///PRIZE PACKAGE
	/// //////////////////////////////

	private int prizeInCoins = 2000000;
	/// <summary>
	/// These fixed amounts are credited on success regardless of the ShopElement returned. N0
	/// formats them with group separators.
	/// </summary>
	private int prizeInHardCurrency = 10000;

	public override void Start () {
		base.Start ();
		// The countdown stays hidden until the first clock tick arrives.
		remainingTimeHours.gameObject.SetActive (false);
		remainingTimeMinutes.gameObject.SetActive (false);
		remainingTimeSeconds.gameObject.SetActive (false);
		SpecialOfferManager.onClockUpdatedTimeSpam += OnClockUpdated;

		product.valueReceivedCoins.text = prizeInCoins.ToString ("N0");
		product.valueReceivedHardCurrency.text = prizeInHardCurrency.ToString ("N0");

		// The reference price is the sum of the two mogul packs, as if they were bought separately.
		int priceProduct1 = GameManager.Instance.Purchaser.GetItemPrice((int)ShopProductNames.UltimateMogulPack);
		int priceProduct2 = GameManager.Instance.Purchaser.GetItemPrice((int)ShopProductNames.UltimateMogulPackHC);
		int priceSpecial = GameManager.Instance.Purchaser.GetItemPrice((int)product.name);

		// Integer arithmetic truncates the percentage. A bundle at 10 against 20 + 30 gives 20,
		// shown as "80% OFF"; a bundle at 7 against a total of 30 gives 23 from 23.3, shown as
		// "77% OFF".
		int percentage = (100*priceSpecial)/(priceProduct1+priceProduct2);
		product.percentageOff.text = Mathf.Ceil(100-percentage).ToString()+"% OFF"; 
		print("PERCENTAJE: "+percentage+"   REDUCTION "+(100-percentage));
		// The old price is the bundle's ISO currency code joined to the summed integer prices.
		product.priceOld.text = GameManager.Instance.Purchaser.GetISOCurrencyCode((int)product.name)+(priceProduct1+priceProduct2).ToString ();
		product.priceNew.text = GameManager.Instance.Purchaser.GetItemPriceString((int)product.name);

	}

	private void OnClockUpdated(TimeSpan clock){
		// Each field is that component of the span, made non-negative and padded to two digits: 1
		// h 5 min 9 s shows 01, 05 and 09. Hours excludes whole days.
		remainingTimeHours.text = string.Format ("{0:D2}", Mathf.Abs(clock.Hours));
		remainingTimeMinutes.text = string.Format ("{0:D2}", Mathf.Abs(clock.Minutes));
		remainingTimeSeconds.text = string.Format ("{0:D2}", Mathf.Abs(clock.Seconds));

		remainingTimeHours.gameObject.SetActive (true);
		remainingTimeMinutes.gameObject.SetActive (true);
		remainingTimeSeconds.gameObject.SetActive (true);
	}

	public override void PerformClickActionsPopup (GameObject button){
		base.PerformClickActionsPopup (button);
		// Uses the same "Button_N" naming as the hard-currency shop: the number after the first
		// underscore is the product id.
		if (button.name.Contains ("Button_")) {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			int id = -1;
			int.TryParse (button.name.Split( new char[]{'_'})[1],out id);

			Debug.Log ("button " + id);

			BuyItem ((ShopProductNames)id);
		}
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonBack,false);
			ClosePopup(true,null);
		}
	}

	private void BuyItem(ShopProductNames buttonName){
		Debug.Log ("Buy Item");
		BuyProcessStarted ();
		GameManager.Instance.Purchaser.BuyProduct (buttonName, PurchaseComplete);
	}

	// Triggered after the buy process is completed either failed or succesfully
	private void PurchaseComplete(PurchaseStatus status,string error,ShopElement shopElement){
		if (status == PurchaseStatus.Success) {
			// Credits and saves both currencies before the offer is flagged expired, then saves
			// again so that the flag persists too.
			GameStatus.TotalCoins += prizeInCoins;
			GameStatus.TotalHardCurrency += prizeInHardCurrency;
			GameStatus.SaveGameStatus ();
			GarageInterface.TriggerUpdateMoneyEvent ();
			GameManager.Instance.Analytics.NewDesignEvent ("ShopSpecialOffer:Succes");
			ShowMessage ("Purchase Succesfull");
			GameStatus.SpecialOfferExpire = true;
			GameStatus.SaveGameStatus ();
			SpecialOfferManager.TriggerSpecialOfferExpireEvent ();
		} else {
			GameManager.Instance.Analytics.NewDesignEvent ("ShopSpecialOffer:Failed");
			ShowMessage ("Purchase Failed");
		}
		BuyProcessCompleted ();
	}

	private void BuyProcessStarted(){
		GeneralFunctions.StartLoadingIndicator ();
		DisablePopup ();
	}

	private void BuyProcessCompleted(){
		Debug.Log ("Buy process completed => enable shop");
		GeneralFunctions.StopLoadingIndicator ();
		EnablePopup ();
	}

	private void ShowMessage(string textToShow){
		AssetsLoader.Load (PopupNames.BuyConfirmationPopup.ToString());
		BuyConfirmationPopup.popupText = textToShow;
		// Unlike the hard-currency shop, the confirmation is told not to reopen this popup.
		BuyConfirmationPopup.reopenPopup = false;
	}

	public override void OnDestroy ()
	{
		base.OnDestroy ();
		// Unsubscribing stops clock ticks from reaching the texts of a destroyed popup.
		SpecialOfferManager.onClockUpdatedTimeSpam -= OnClockUpdated;
		GameStatus.SaveGameStatus ();
	}
}
