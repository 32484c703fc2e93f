using UnityEngine;

/// <summary>
/// Asks the player once to rate the game; rating opens the store page. Either button closes it.
/// </summary>
public class RatePopup : GenericPopup {

	public override void PerformClickActionsPopup (GameObject button) {
		base.PerformClickActionsPopup (button);
		if (button.name == "RateButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			Application.OpenURL ("https://store.example/apps/details?id=game");
			ClosePopup (true, null);
		}
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			ClosePopup (true, null);
		}
	}
}
