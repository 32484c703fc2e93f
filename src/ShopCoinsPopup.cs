/*
 * Fills each product row with its value and price text from Purchaser, buys a product when a
 * "Button_<id>" button is pressed, and pays rewardPrize coins for a completed rewarded video. A
 * static event lets other code refresh the video bar: Start subscribes UpdateBar to it and
 * OnDestroy removes it. While a purchase runs, the popup is disabled behind the loading indicator.
 * PurchaseComplete then enables it again and opens BuyConfirmationPopup with the outcome.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop pop-up that lists the coin products and offers coins for a rewarded video once the shop
/// countdown allows.
/// </summary>
public class ShopCoinsPopup : GenericPopup {

	public delegate void UpdateVideoRewardBar (float value);
	public static event UpdateVideoRewardBar onUpdateVideoRewardBar;
	public static void TriggerUpdateVideoRewardBarEvent (float value) {
		if (onUpdateVideoRewardBar != null) {
			onUpdateVideoRewardBar (value);
		}
	}

	[System.Serializable]
	public struct ProductVariable{
		public ShopProductNames name;
		public Text valueReceived;
		public Text price;
	}
	[SerializeField]
	private ProductVariable[] products;

	public Text totalCoinsText;
	public Image videoRewardBar;
	public Button videoRewardButton;

	private int rewardPrize = 1000;

	public override void Start () {
		base.Start ();
		onUpdateVideoRewardBar += UpdateBar;
		for (int i = 0; i < products.Length; i++) {
			products [i].valueReceived.text = GameManager.Instance.Purchaser.GetItemValue ((int)products [i].name);
			products [i].price.text = GameManager.Instance.Purchaser.GetItemPriceString ((int)products [i].name);
		}
		// The bar starts full when the shop countdown allows a video, and empty otherwise.
		UpdateBar (GameManager.Instance.CountdownManager.ShopVideorewardAvailable () ? 1 : 0);
	}

	void UpdateBar (float value) {
		videoRewardBar.fillAmount = Mathf.Clamp01 (value);
		// Whatever value the bar gets, the button works only when a video is available and the
		// countdown allows it.
		videoRewardButton.interactable = Advertisements.Instance.IsRewardVideoAvailable () && GameManager.Instance.CountdownManager.ShopVideorewardAvailable ();
		totalCoinsText.text = GameStatus.TotalCoins.ToString ();
	}

	public override void PerformClickActionsPopup (GameObject button){
		base.PerformClickActionsPopup (button);
		if (button.name.Contains ("Button_")) {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			int id = -1;
			// The id is the text after the first underscore: "Button_3" gives 3, which is
			// ManagerPack. Text that is not a number leaves id at 0.
			int.TryParse (button.name.Split (new char[]{ '_' }) [1], out id);
			GeneralFunctions.StartLoadingIndicator ();
			DisablePopup ();
			GameManager.Instance.Purchaser.BuyProduct ((ShopProductNames)id, PurchaseComplete);
		}
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			AssetsLoader.Load (PopupNames.ParentPopup.ToString ());
		}
		if (button.name == "VideoRewardButton") {
			// The button is turned off and the countdown restarted before the video plays, so
			// another press cannot start a second video. The restart happens even if the video is
			// not watched to the end.
			videoRewardButton.interactable = false;
			GameManager.Instance.CountdownManager.RestartCounterForShopVideoReward ();
			Advertisements.Instance.ShowRewardedVideo (VideoRewardWasSeen);
		}
	}

	private void VideoRewardWasSeen (bool complete) {
		if (complete) {
			GameStatus.TotalCoins += rewardPrize;
			GameStatus.SaveGameStatus ();
			GarageInterface.TriggerUpdateMoneyEvent ();
			// Empties the bar and shows the new coin total.
			UpdateBar (0);
		}
	}

	private void PurchaseComplete (PurchaseStatus status, string error, ShopElement shopElement) {
		GeneralFunctions.StopLoadingIndicator ();
		EnablePopup ();
		if (status == PurchaseStatus.Success) {
			GameStatus.TotalCoins += shopElement.value;
			GameStatus.SaveGameStatus ();
			GarageInterface.TriggerUpdateMoneyEvent ();
			GameManager.Instance.FbFunctions.LogPurchaseSuccessEvent (shopElement.productName.ToString ());
			ShowMessage ("Purchase Succesfull");
		} else {
			GameManager.Instance.Analytics.NewDesignEvent ("Shop Coins:Failed");
			ShowMessage ("Purchase Failed");
		}
	}

	private void ShowMessage (string textToShow) {
		AssetsLoader.Load (PopupNames.BuyConfirmationPopup.ToString ());
		BuyConfirmationPopup.popupText = textToShow;
		BuyConfirmationPopup.reopenPopup = true;
	}

	public override void OnDestroy () {
		base.OnDestroy ();
		// Removing the handler keeps the static event from calling a destroyed popup.
		onUpdateVideoRewardBar -= UpdateBar;
	}
}
