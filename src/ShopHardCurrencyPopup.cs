/*
 * Shop popup that sells hard-currency packs and grants a small reward for watching a video. Start
 * fills each product's value and price text from the Purchaser. Update polls the countdown and ad
 * availability every frame to drive the reward bar and button. A product button starts a purchase
 * that keeps the popup disabled until PurchaseComplete runs, and the video button mutes enabled
 * sound until VideoRewardWasSeen restores it. Both paths add currency to GameStatus, save it, and
 * raise the money-update event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ShopHardCurrencyPopup : GenericPopup {

	[System.Serializable]
	public struct ProductVariable{
		/// <summary>
		/// The enum value is cast to int to look the product up in the Purchaser.
		/// </summary>
		public ShopProductNames name;
		public Text valueReceived;
		public Text price;
	}
	[SerializeField]
	private ProductVariable[] products;

	public Text totalCreditsText;
	public Image videoRewardBar;
	public Button videoRewardButton;

	//Audio
	private bool changeMusic, changeFx;
	/// <summary>
	/// Hard currency granted for each completed video.
	/// </summary>
	private int rewardPrize = 3;

	public override void Start () {
		base.Start ();
		SetupTheShop ();
		UpdateTexts ();
	}

	void Update(){
		float value = GameManager.Instance.CountdownManager.GetCreditsShopBarValue ();
		// The countdown value can exceed 1, so the bar is capped at full.
		if (value > 1f) {
			value = 1f;
		}
		videoRewardBar.fillAmount = value;

		// The button needs both an available rewarded video and an elapsed countdown. Its MyButton
		// component is switched together with it.
		if (Advertisements.Instance.IsRewardVideoAvailable () && GameManager.Instance.CountdownManager.CreditsVideoRewardAvailable()) {
			videoRewardButton.interactable = true;
			videoRewardButton.GetComponent<MyButton> ().enabled = true;
		} else {
			videoRewardButton.interactable = false;
			videoRewardButton.GetComponent<MyButton> ().enabled = false;
		}
	}
		
	private void UpdateVideRewardBar(float value){
		if (value > 1f) {
			value = 1f;
		}
		videoRewardBar.fillAmount = value;
		if (Advertisements.Instance.IsRewardVideoAvailable () && GameManager.Instance.CountdownManager.ShopVideorewardAvailable()) {
			videoRewardButton.interactable = true;
		} else {
			videoRewardButton.interactable = false;
		}
	}

	private void SetupTheShop(){
		for (int i = 0; i < products.Length; i++) {
			products [i].valueReceived.text = GameManager.Instance.Purchaser.GetItemValue ((int)products [i].name);
			products [i].price.text = GameManager.Instance.Purchaser.GetItemPriceString ((int)products [i].name);
		}
	}

	private void UpdateTexts(){
		totalCreditsText.text = GameStatus.TotalHardCurrency.ToString();
	}

	public override void PerformClickActionsPopup (GameObject button){
		base.PerformClickActionsPopup (button);
		// Product buttons are named "Button_N", where N is the ShopProductNames value. "Button_3"
		// splits to "3" and buys product 3; TryParse writes 0 if that part is not a number.
		if (button.name.Contains ("Button_")) {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			int id = -1;
			int.TryParse (button.name.Split( new char[]{'_'})[1],out id);

			Debug.Log ("button " + id);

			BuyItem ((ShopProductNames)id);
		}
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			AssetsLoader.Load (PopupNames.ParentPopup.ToString());
		}
		// The button is disabled and the countdown restarted when the video is requested. Music
		// and effects are muted afterwards, and each toggle is remembered for the callback.
		if (button.name == "VideoRewardButton") {
			GameManager.Instance.FbFunctions.LogRewardCreditsEvent ();
			Debug.Log ("show video");
			videoRewardButton.interactable = false;
			Advertisements.Instance.ShowRewardedVideo(VideoRewardWasSeen);
			GameManager.Instance.CountdownManager.RestartCounterForCreditsVideoReward ();
			if (GameManager.Instance.SoundLoader.GetMusicStatus ()) {
				GameManager.Instance.SoundLoader.ChangeMusicState ();
				changeMusic = true;
			}
			if (GameManager.Instance.SoundLoader.GetFxStatus ()) {
				GameManager.Instance.SoundLoader.ChangeFxState ();
				changeFx = true;
			}
		}
	}

	/// <summary>
	/// Runs when the video ends, whether or not it was completed. Sound is restored first, and only
	/// a complete view grants rewardPrize, saves it and refreshes the totals.
	/// </summary>
	private void VideoRewardWasSeen(bool complete){
		if (changeFx) {
			GameManager.Instance.SoundLoader.ChangeFxState ();
			changeFx = false;
		}
		if (changeMusic) {
			GameManager.Instance.SoundLoader.ChangeMusicState ();
			changeMusic = false;
		}
		if (complete) {
			GameStatus.TotalHardCurrency += rewardPrize;
			GameStatus.SaveGameStatus ();
			UpdateTexts ();
			GarageInterface.TriggerUpdateMoneyEvent ();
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
			// The amount credited comes from the ShopElement passed back, not from the text shown
			// on the button.
			GameStatus.TotalHardCurrency += shopElement.value;
			GameStatus.SaveGameStatus ();
			GarageInterface.TriggerUpdateMoneyEvent ();
			GameManager.Instance.FbFunctions.LogPurchaseSuccessEvent (shopElement.productName.ToString ());
			ShowMessage ("Purchase Succesfull");
		} else {
			GameManager.Instance.Analytics.NewDesignEvent ("Shop HardCurrency:Failed");
			ShowMessage ("Purchase Failed");
		}
		// Runs on both outcomes, so the loading indicator stops and the popup is re-enabled either
		// way.
		BuyProcessCompleted ();
	}

	/// <summary>
	/// Pairs with BuyProcessCompleted; between the two calls the popup is disabled and the loading
	/// indicator shows.
	/// </summary>
	private void BuyProcessStarted(){
		GeneralFunctions.StartLoadingIndicator ();
		DisablePopup ();
	}

	private void BuyProcessCompleted(){
		GeneralFunctions.StopLoadingIndicator ();
		EnablePopup ();
	}

	private void ShowMessage(string textToShow){
		AssetsLoader.Load (PopupNames.BuyConfirmationPopup.ToString());
		BuyConfirmationPopup.popupText = textToShow;
		// Set to true here, whereas SpecialOfferPopup sets it to false for the same message.
		BuyConfirmationPopup.reopenPopup = true;
	}

	// If the shop is closed without buy, save the credits video reward timeSpam
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		GameStatus.SaveGameStatus ();
	}
}
