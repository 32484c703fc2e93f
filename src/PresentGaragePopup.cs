using UnityEngine;

/// <summary>
/// Presents the premium garage once it opens to the player: go there now, or close.
/// </summary>
public class PresentGaragePopup : GenericPopup {

	public override void PerformClickActionsPopup (GameObject button) {
		base.PerformClickActionsPopup (button);
		if (button.name == "GoToGarageButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			AssetsLoader.Load (SceneNames.Garage_Premium.ToString (), GUIInterfaceNames.PremiumGarageInterface.ToString ());
		}
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			ClosePopup (true, null);
		}
	}
}
