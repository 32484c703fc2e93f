using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks to buy the car the garage selected. A car with a delivery time arrives after it
/// (TimeDeliveryManager); the others, and the premium cars paid in credits, are owned at once.
/// </summary>
public class BuyVehiclePopup : GenericPopup {

	public Text infoText;

	GarageInterface Garage {
		get { return (GarageInterface)parent; }
	}

	public override void Start () {
		base.Start ();
		CarCategories category = Garage.GetSelectedCarCategory ();
		infoText.text = GameStatus.GetCategoryProperties ((int)category) [(int)Garage.GetSelectedCarUpgrade () - 1].name + ": " + Garage.GetSelectedPrice ();
	}

	/// <summary>
	/// Once in view, the popup points at its buy button until the player has bought a car, as the
	/// garage does for its own hints.
	/// </summary>
	public override void EnablePopup () {
		base.EnablePopup ();
		GameManager.Instance.TutorialManagerRef.ActivateTutorial (TutorialManager.TutorialTypes.BuyButton_BuyVehiclePopup);
		GameManager.Instance.TutorialManagerRef.ShowInterfaceTutorial (gameObject.name, true);
	}

	public override void PerformClickActionsPopup (GameObject button) {
		base.PerformClickActionsPopup (button);
		if (button.name == "ClosePopupButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			ClosePopup (true, null);
		}
		if (button.name == "BuyButtonPopup") {
			TutorialManager.TriggerInterfaceTutorialDone ();
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			Buy ();
			ClosePopup (true, null);
		}
	}

	void Buy () {
		CarCategories category = Garage.GetSelectedCarCategory ();
		CarUpgrades tier = Garage.GetSelectedCarUpgrade ();
		// The first car of a category opens the category on the map.
		GameStatus.UpdateAvailableCategories (category);
		if (GameStatus.GetGetDeliveryTimeForSelectedCar (category, tier) != null && GameStatus.GetCategoryProperties ((int)category) [(int)tier - 1].deliveryTime > 0) {
			GameManager.Instance.TimeDeliveryManager.SaveTimeForDelivery (category, tier);
		} else {
			GameStatus.UpdateAvailableCars (category, tier);
		}
		// Paying refreshes the garage, which then shows the delivery countdown or the car owned.
		if (Garage is PremiumGarageInterface) {
			GameStatus.TotalHardCurrency -= Garage.GetSelectedPrice ();
		} else {
			GameStatus.TotalCoins -= Garage.GetSelectedPrice ();
		}
		GameStatus.SaveGameStatus ();
	}
}
