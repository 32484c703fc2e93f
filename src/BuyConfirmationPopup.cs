using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the outcome of a purchase. The caller sets the static text and whether closing goes back
/// to the popup it came from right after loading it.
/// </summary>
public class BuyConfirmationPopup : GenericPopup {

	public static string popupText;
	public static bool reopenPopup;

	public Text infoText;

	void Update () {
		infoText.text = popupText;
	}

	public override void PerformClickActionsPopup (GameObject button){
		base.PerformClickActionsPopup (button);
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonBack,false);
			if (reopenPopup) {
				AssetsLoader.Load (PopupNames.ParentPopup.ToString ());
			} else {
				ClosePopup (true, null);
			}
		}
	}
}
