using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown when the level is complete: the reward, the damage penalty and what is earned. A watched
/// video multiplies the earnings; the save request is raised once, with the multiplier, and
/// LevelManager pays and saves the progress on it.
/// </summary>
public class LevelCompletePopup : GenericPopup {

	const float videoMultiplier = 2f;

	public Text rewardText;
	public Text penaltyText;
	public Text earningsText;
	public GameObject videoButton;

	public override void Start () {
		base.Start ();
		rewardText.text = LevelManager.Instance.GetLevelReward ().ToString ();
		penaltyText.text = "-" + LevelManager.Instance.GetLevelPenalty ();
		earningsText.text = LevelManager.Instance.GetLevelEarnings ().ToString ();
		videoButton.SetActive (Advertisements.Instance.IsRewardVideoAvailable ());
	}

	public override void PerformClickActionsPopup (GameObject button) {
		base.PerformClickActionsPopup (button);
		if (button.name == "VideoRewardButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			DisablePopup ();
			Advertisements.Instance.ShowRewardedVideo (VideoRewardWasSeen);
		}
		// Without the video the earnings are paid once; after it the request was already answered.
		if (button.name == AllButtons.MenuButton_LevelCompleted.ToString ()) {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			LevelManager.TriggerLevelSaveRequestedEvent (1f);
			AssetsLoader.Load (GameStatus.GetRequiredScene (), GameStatus.GetRequiredInterface ());
		}
		if (button.name == AllButtons.NextLevelButton_LevelCompleted.ToString ()) {
			SoundLoader.AddFxSound (SoundNames.ButtonPlay, false);
			LevelManager.TriggerLevelSaveRequestedEvent (1f);
			SaveManager.Instance.Load<AllLevelsRequirements> ("GameConfig/AllLevelProperties", PlayNextLevel);
		}
	}

	void VideoRewardWasSeen (bool complete) {
		if (complete) {
			VideoRewardManager videos = GameManager.Instance.VideoRewardManager;
			videos.SetEndLevelNumberOfVideoRewardSeen (videos.GetEndLevelNumberOfVideoRewardSeen () + 1);
			LevelManager.TriggerLevelSaveRequestedEvent (videoMultiplier);
			earningsText.text = ((int)(videoMultiplier * LevelManager.Instance.GetLevelEarnings ())).ToString ();
			videoButton.SetActive (false);
		}
		EnablePopup ();
	}

	/// <summary>
	/// Plays the level the map would offer next for the same vehicle (the first unplayed one of its
	/// category and upgrade) when there is fuel for it; otherwise the map opens.
	/// </summary>
	void PlayNextLevel (AllLevelsRequirements data, SaveResult result, string message) {
		Conditions current = data.levelRequirements.First (level => level.levelName == LevelManager.Instance.GetCurrentLevel ());
		Conditions next = data.levelRequirements.FirstOrDefault (level => level.requiredCategory == current.requiredCategory
			&& level.requiredUpgrade == current.requiredUpgrade
			&& !GameStatus.GetPlayedLevels ().Contains (level.levelName));
		if (next != null && GameStatus.Energy >= GameStatus.EnergyPerLevel) {
			GameStatus.CurrentLevel = int.Parse (next.levelName.Split ('_') [1]);
			AssetsLoader.Load (SceneNames.InGame.ToString (), GUIInterfaceNames.InGameInterface.ToString ());
		} else {
			AssetsLoader.Load (GameStatus.GetRequiredScene (), GameStatus.GetRequiredInterface ());
		}
	}
}
