/*
 * Popup that closes on its close button and signals the level to resume whenever it is destroyed,
 * by any path.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextPopup : GenericPopup {

	public override void PerformClickActionsPopup (GameObject button){
		base.PerformClickActionsPopup (button);
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonBack,false);
			ClosePopup(true,null);
		}
	}
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		LevelManager.TriggerOnGameResumedEvent ();
	}
}
