using UnityEngine;

/// <summary>
/// Garage of the premium categories the map sends here (Ambulance to FireTruck, one car each). Its
/// cars are paid in credits and, having no delivery, are owned at once.
/// </summary>
public class PremiumGarageInterface : GarageInterface {

	public override void Start () {
		// Reads every category once, so the save's car list grows up to the premium categories
		// before one is bought.
		for (int i = 0; i < GameStatus.TotalCategories; i++)
			GameStatus.GetAvailableCar ((CarCategories)i);
		base.Start ();
	}

	public override void PerformClickActions (GameObject button) {
		// The map is shown in the Garage scene, so leaving goes back there.
		if (button.name == "MapButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			AssetsLoader.Load (SceneNames.Garage.ToString (), GUIInterfaceNames.MapInterface.ToString ());
			return;
		}
		if (button.name == "BuyButton") {
			selectedPrice = GameStatus.GetCategoryProperties (currentCategory) [carTier].value;
			selectedUpgrade = carTier;
			if (GameStatus.TotalHardCurrency < selectedPrice) {
				SoundLoader.AddFxSound (SoundNames.ButtonLocked, false);
				AssetsLoader.Load (PopupNames.NotEnoughHardCurrencyPopup.ToString (), this);
			} else {
				SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
				AssetsLoader.Load (PopupNames.BuyVehiclePopup.ToString (), this);
			}
			return;
		}
		base.PerformClickActions (button);

		// The tabs are named after their category, e.g. "AmbulanceButton".
		for (int i = (int)CarCategories.Ambulance; i < GameStatus.TotalCategories; i++) {
			if (button.name == (CarCategories)i + "Button") {
				UpdateCategoryButtons ((CarCategories)currentCategory, true);
				currentCategory = i;
				UpdateCategoryButtons ((CarCategories)currentCategory, false);
				carTier = 0;
				UpdateArrows (carTier);
				RotateCamera ((CarCategories)currentCategory, carTier);
			}
		}
	}
}
