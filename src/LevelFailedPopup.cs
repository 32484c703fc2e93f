using UnityEngine;

/// <summary>
/// Shown when the level fails: continue after a rewarded video where the level allows it, restart
/// the level or go back to the map.
/// </summary>
public class LevelFailedPopup : GenericPopup {

	public static bool canContinueWithAd;

	public GameObject continueButton;

	public override void Start () {
		base.Start ();
		continueButton.SetActive (canContinueWithAd);
	}

	public override void PerformClickActionsPopup (GameObject button){
		base.PerformClickActionsPopup (button);
		if (button.name == "ContinueButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			DisablePopup ();
			Advertisements.Instance.ShowRewardedVideo (VideoRewardWasSeen);
		}
		if (button.name == "RestartButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			// As on the map, a level starts only with fuel for it; without, the fuel shop opens.
			if (GameStatus.Energy >= GameStatus.EnergyPerLevel) {
				AssetsLoader.Load (SceneNames.InGame.ToString (), GUIInterfaceNames.InGameInterface.ToString ());
			} else {
				AssetsLoader.Load (PopupNames.FuelPopup.ToString ());
			}
		}
		if (button.name == "MenuButton") {
			SoundLoader.AddFxSound(SoundNames.ButtonBack,false);
			AssetsLoader.Load (GameStatus.GetRequiredScene (), GameStatus.GetRequiredInterface ());
		}
	}

	void VideoRewardWasSeen (bool complete) {
		if (complete) {
			LevelManager.Instance.ContinueLevel ();
			ClosePopup (true, null);
		} else {
			EnablePopup ();
		}
	}
}
