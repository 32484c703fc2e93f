using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game menu. The level stays paused while it is open; from here the player resumes,
/// restarts the level, goes back to the map or switches sound and music.
/// </summary>
public class InGameMenuPopup : GenericPopup {

	public Text soundText;
	public Text musicText;

	public override void Start () {
		base.Start ();
		LevelManager.TriggerOnGamePausedEvent ();
		UpdateSoundTexts ();
	}

	public override void PerformClickActionsPopup (GameObject button){
		base.PerformClickActionsPopup (button);
		if (button.name == AllButtons.ResumeButton_InGameMenuPopup.ToString ()) {
			SoundLoader.AddFxSound(SoundNames.ButtonBack,false);
			ClosePopup (true, null);
		}
		if (button.name == AllButtons.RestartButton_InGameMenuPopup.ToString ()) {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			// As on the map, a level starts only with fuel for it; without, the fuel shop opens.
			if (GameStatus.Energy >= GameStatus.EnergyPerLevel) {
				AssetsLoader.Load (SceneNames.InGame.ToString (), GUIInterfaceNames.InGameInterface.ToString ());
			} else {
				AssetsLoader.Load (PopupNames.FuelPopup.ToString ());
			}
		}
		if (button.name == AllButtons.MenuButton_InGameMenuPopup.ToString ()) {
			SoundLoader.AddFxSound(SoundNames.ButtonBack,false);
			AssetsLoader.Load (GameStatus.GetRequiredScene (), GameStatus.GetRequiredInterface ());
		}
		if (button.name == AllButtons.Sound_Button_InGameMenuPopup.ToString ()) {
			SoundLoader.ChangeFxState ();
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			UpdateSoundTexts ();
		}
		if (button.name == AllButtons.Music_Button_InGameMenuPopup.ToString ()) {
			SoundLoader.AddFxSound(SoundNames.ButtonOk,false);
			SoundLoader.ChangeMusicState ();
			UpdateSoundTexts ();
		}
	}

	void UpdateSoundTexts () {
		soundText.text = SoundLoader.GetFxStatus () ? "On" : "Off";
		musicText.text = SoundLoader.GetMusicStatus () ? "On" : "Off";
	}

	/// <summary>
	/// Destroying the pop-up resumes the level, however it was closed.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		LevelManager.TriggerOnGameResumedEvent ();
	}
}
