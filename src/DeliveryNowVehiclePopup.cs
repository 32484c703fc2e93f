using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks to pay credits, the price the delivery clock asks now, to have the car the garage shows
/// delivered at once.
/// </summary>
public class DeliveryNowVehiclePopup : GenericPopup {

	public Text priceText;

	GarageInterface Garage {
		get { return (GarageInterface)parent; }
	}

	public override void Start () {
		base.Start ();
		priceText.text = Garage.DeliveryNowPrice ().ToString ();
	}

	public override void PerformClickActionsPopup (GameObject button) {
		base.PerformClickActionsPopup (button);
		if (button.name == "ClosePopupButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			ClosePopup (true, null);
		}
		if (button.name == "ConfirmButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			// The delivery manager tracks the delivering car the garage shows.
			GameManager.Instance.TimeDeliveryManager.CarWasDelivered ();
			GameStatus.TotalHardCurrency -= Garage.DeliveryNowPrice ();
			GameStatus.SaveGameStatus ();
			ClosePopup (true, null);
		}
	}
}
