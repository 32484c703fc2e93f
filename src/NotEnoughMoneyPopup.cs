using UnityEngine;

/// <summary>
/// Tells the player the price is more than they have, and leads to the shop that sells what is
/// missing: coins here, credits in the NotEnoughHardCurrencyPopup view.
/// </summary>
public class NotEnoughMoneyPopup : GenericPopup {

	[SerializeField]
	PopupNames shop = PopupNames.ShopCoinsPopup;

	public override void PerformClickActionsPopup (GameObject button) {
		base.PerformClickActionsPopup (button);
		if (button.name == "ClosePopupButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			ClosePopup (true, null);
		}
		if (button.name == "ShopButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			AssetsLoader.Load (shop.ToString ());
		}
	}
}
