using UnityEngine;

/// <summary>
/// The daily reward calendar: one DayButton a day, set from DailyRewardManager's streak. The day
/// that can be opened pays its coins and credits once.
/// </summary>
public class DailyRewardsPopup : GenericPopup {

	public GameObject dayButtonPrefab;
	public Transform daysHolder;
	/// <summary>
	/// One entry a day; CurrentDay starts over after day 15, so both need 15.
	/// </summary>
	public int[] rewardCoins;
	public int[] rewardCredits;

	DayButtonScript[] days;

	public override void Start () {
		base.Start ();
		days = new DayButtonScript[rewardCoins.Length];
		for (int i = 0; i < days.Length; i++) {
			days [i] = Instantiate (dayButtonPrefab, daysHolder, false).GetComponent<DayButtonScript> ();
			days [i].name = "DayButton";
		}
		DailyRewardManager.onDaysUpdated += UpdateDays;
		UpdateDays ();
	}

	void UpdateDays () {
		for (int i = 0; i < days.Length; i++) {
			days [i].Initialize (i, GetDayType (i), rewardCredits [i], rewardCoins [i]);
		}
	}

	/// <summary>
	/// Days before CurrentDay were claimed, the last one today while the next day is awaited.
	/// </summary>
	DayType GetDayType (int day) {
		bool canOpen = GameStatus.CurrentDay < GameStatus.ConsecutiveDays;
		if (day < GameStatus.CurrentDay) {
			return day == GameStatus.CurrentDay - 1 && !canOpen ? DayType.CurrentDayComplete : DayType.PassedDay;
		}
		if (day == GameStatus.CurrentDay) {
			return canOpen ? DayType.CurrentDayCanOpened : DayType.CurrentDayWait;
		}
		return DayType.NextDay;
	}

	public override void PerformClickActionsPopup (GameObject button) {
		base.PerformClickActionsPopup (button);
		if (button.name == "DayButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonOk, false);
			int day = GameStatus.CurrentDay;
			GameStatus.TotalCoins += rewardCoins [day];
			GameStatus.TotalHardCurrency += rewardCredits [day];
			GameStatus.CurrentDay++;
			GameStatus.SaveGameStatus ();
			UpdateDays ();
			button.GetComponent<DayButtonScript> ().PlayAnimation ();
		}
		if (button.name == "CloseButton") {
			SoundLoader.AddFxSound (SoundNames.ButtonBack, false);
			ClosePopup (true, null);
		}
	}

	public override void OnDestroy () {
		base.OnDestroy ();
		DailyRewardManager.onDaysUpdated -= UpdateDays;
	}
}
