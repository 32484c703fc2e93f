/*
 * Plays the game's economy through the host the way a player would. Each test seeds a save and
 * backdated PlayerPrefs timers, starts the game and clicks buttons by name. It then checks the
 * status tracker, the open popup or interface, the shown texts and the ad counters. StartWith
 * writes the save, points persistentDataPath at the test folder and backdates the timers before
 * StartGame, so the started game reads that state.
 */
using System;
using System.Linq;
using Area730.Notifications;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Fuel, daily reward, special offer, shops, ads, tutorials, small popups, notifications.</summary>
public class EconomyTests : GameTest
{
	/// <summary>Starts on a save made by edit, with timers (PlayerPrefs keys) started the given hours ago.</summary>
	void StartWith(Action<SavedProperties> edit, params (string key, double hours)[] timers)
	{
		var save = new SavedProperties();
		edit(save);
		// The save goes into the test's own folder under the tracker's file name, where the
		// started game loads it; the result callback is ignored.
		SaveManager.Instance.Save(save, dataPath + "/" + GameStatusTracker.fileName, (r, m) => { }, false);
		Application.persistentDataPath = dataPath;
		// Each timer is stored as started its hours in the past: 0 starts it now, and 25 / 60.0
		// means 25 minutes ago.
		foreach (var t in timers) PersistentTimeManager.SaveTimeWithDelay(TimeSpan.FromHours(t.hours), t.key);
		StartGame();
	}

	/// <summary>
	/// Host.Find gives null for a missing path, so this throws instead of returning text; tests
	/// that check for absence call Host.Find directly.
	/// </summary>
	static string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }

	/// <summary>
	/// Open asserts that the click landed, then lets a second pass so the popup or interface can
	/// open or close.
	/// </summary>
	void Open(string button) { Assert.True(Host.Click(button)); Host.Wait(1); }

	[Fact]
	public void Fuel_PopupRefillsAndBuysUnlimitedForCredits_RefillTakesNothingWhenFullOrUnlimited()
	{
		// The credits cover one refill and one unlimited purchase: 200 - 50 - 100 leaves 50, too
		// few for a second unlimited. The timer at 0 keeps fuel from regenerating during the test.
		StartWith(s => { s.energy = 3; s.totalHardCurrency = 200; }, ("EnergyFile", 0));
		Open("ShopFuelButton");
		Assert.Equal("3\\10", Text("FuelPopup/Fuel"));
		Open("RefillButton");
		Assert.Equal((10, 150), (Status.Energy, Status.TotalHardCurrency));
		Open("RefillButton");
		Assert.Equal(150, Status.TotalHardCurrency);
		Open("UnlimitedButton");
		Assert.True(Status.UnlimitedRefill);
		Assert.Equal((50, 0), (Status.TotalHardCurrency, Status.EnergyPerLevel));
		// Energy is lowered by hand so the next refill shows that unlimited fuel leaves both the
		// tank and the credits alone.
		Status.Energy = 3;
		Open("RefillButton");
		Assert.Equal((3, 50), (Status.Energy, Status.TotalHardCurrency));
		Open("UnlimitedButton");
		Assert.Equal("NotEnoughHardCurrencyPopup", Host.CurrentPopup.name);
		Assert.Equal(50, Status.TotalHardCurrency);
	}

	[Fact]
	public void Fuel_RestartWithoutFuelForTheLevelOpensFuelPopup()
	{
		StartWith(s => s.energy = 1, ("EnergyFile", 0));
		Open("LevelButton");
		Open("PlayButton");
		Host.Wait(3);
		Open("TextPopup/CloseButton");
		Open("SelectControlsPopup/CloseButton");
		Open("Menu");
		Open("RestartButton_InGameMenuPopup");
		Assert.Equal("FuelPopup", Host.CurrentPopup.name);
		Assert.Equal(0, Status.Energy);
	}

	[Fact]
	public void Fuel_RegeneratesOneUnitPerTenMinutes()
	{
		// Twenty-five minutes at one unit per 10 minutes gives 2 units, so 3 + 2 = 5; the leftover
		// 5 minutes do not count yet.
		StartWith(s => s.energy = 3, ("EnergyFile", 25 / 60.0));
		Assert.Equal(5, Status.Energy);
	}

	[Fact]
	public void Fuel_EmptyTankOpensFuelPopup_VideoGivesFuelOnce_PlaySpendsIt()
	{
		StartWith(s => s.energy = 0, ("EnergyFile", 0));
		Open("LevelButton");
		Open("PlayButton");
		Assert.Equal("FuelPopup", Host.CurrentPopup.name);
		Open("VideoRewardButton");
		Assert.Equal(1, Status.Energy);
		Assert.False(Host.Click("VideoRewardButton"));
		Open("CloseButton");
		Open("PlayButton");
		Host.Wait(2);
		Assert.Equal("InGameInterface", Host.CurrentInterface.name);
		Assert.Equal(0, Status.Energy);
	}

	[Fact]
	public void DailyReward_PaysTheOpenDayOnce()
	{
		// Day 1 is open and the last claim was 25 hours ago. Claiming it pays 750 coins and moves
		// both the day and the streak to 2.
		StartWith(s => { s.consecutiveDays = 1; s.currentDay = 1; }, ("dailyReward", 25));
		Assert.Equal("OPEN", Text("DailyRewardButton/RewardText"));
		Open("DailyRewardButton");
		Open("DayButton");
		Assert.Equal((750, 2, 2), (Status.TotalCoins, Status.CurrentDay, Status.ConsecutiveDays));
		Assert.False(Host.Click("DayButton"));
	}

	[Theory]
	[InlineData(3, 3, 49)] // two days without coming back
	[InlineData(2, 1, 25)] // a day passed with the open day not taken
	public void DailyReward_StreakRestartsAfterAMissedDay(int consecutive, int current, double hoursAgo)
	{
		// Either way the streak falls back to 1, with the day at 0.
		StartWith(s => { s.consecutiveDays = consecutive; s.currentDay = current; }, ("dailyReward", hoursAgo));
		Assert.Equal((1, 0), (Status.ConsecutiveDays, Status.CurrentDay));
	}

	[Fact]
	public void SpecialOffer_AppearsCountsDownAndBuyingIsUnpaid()
	{
		// The rate and garage popups are marked seen, so the special offer is the popup that opens
		// at level 7, its clock showing 01 hours.
		StartWith(s => { s.levelNumber = 7; s.rateSeen = true; s.garageSeen = true; });
		Assert.Equal("SpecialOfferPopup", Host.CurrentPopup.name);
		Assert.True(Status.SpecialOfferSeen);
		Assert.Equal(("01", "50% OFF"), (Text("SpecialOfferPopup/Hours"), Text("PercentageOff")));
		// No purchase is approved with UnityPurchasing.ApproveNextPurchase, so buying pays nothing
		// and the offer and its map button stay.
		Open("Button_0");
		Assert.Equal((0, false), (Status.TotalCoins, Status.SpecialOfferExpire));
		Assert.NotNull(Host.Find("SpecialOfferButton"));
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(3, true)]
	public void SpecialOffer_ExpiresAfterItsHours(double hoursAgo, bool expired)
	{
		// The offer's timer started hoursAgo hours back. After 1 hour it still runs; after 3 hours
		// it has ended and its map button is gone.
		StartWith(s => s.specialOfferSeen = true, ("SpecialOffer", hoursAgo));
		Assert.Equal(expired, Status.SpecialOfferExpire);
		Assert.Equal(expired, Host.Find("SpecialOfferButton") == null);
	}

	[Fact]
	public void Shops_ListProducts_VideoGivesCreditsWhenItsCounterAllows()
	{
		StartGame();
		Open("ShopCreditsButton");
		// Button_6 is the 100-credit pack at 1.00 USD. The video pays 3 credits and then cannot be
		// clicked again.
		Assert.Equal(("100", "1.00 USD"), (Text("Button_6/Value"), Text("Button_6/Price")));
		Open("VideoRewardButton");
		Assert.Equal(3, Status.TotalHardCurrency);
		Assert.False(Host.Click("VideoRewardButton"));
	}

	[Fact]
	public void Shops_PaidPurchaseIsGranted()
	{
		StartGame();
		Open("ShopCoinsButton");
		// Approving before the click lets the store complete Button_1's purchase, so its 30000
		// coins are granted.
		UnityPurchasing.ApproveNextPurchase();
		Open("Button_1");
		Assert.Equal(30000, Status.TotalCoins);
	}

	[Theory]
	[InlineData(2, "PlayButton", 0)]
	[InlineData(3, "PlayButton", 1)]
	[InlineData(3, "PlayVideoRewardButton", 0)] // a watched video stands for the interstitial
	public void Ads_InterstitialBeforeLevelsFromLevel3_BannerOnlyInGame(int level, string play, int interstitials)
	{
		StartWith(s => s.levelNumber = level);
		Assert.False(Advertisements.Instance.BannerShown);
		// The ad counters are compared as differences from their values before the level starts.
		int shown = Advertisements.InterstitialsShown, videos = Advertisements.RewardedVideosShown;
		Open("LevelButton");
		Assert.True(Host.Click(play));
		Host.Wait(3);
		Assert.Equal(interstitials, Advertisements.InterstitialsShown - shown);
		Assert.Equal(play == "PlayButton" ? 0 : 1, Advertisements.RewardedVideosShown - videos);
		Assert.Equal(play != "PlayButton", GameManager.Instance.VideoRewardManager.GetVideoRewardForLessDamageWasSeen());
		Assert.True(Advertisements.Instance.BannerShown);
	}

	[Fact]
	public void Tutorials_MapHintsShowOnceInTableOrder()
	{
		StartGame();
		Assert.NotNull(Host.Find("Level0_MapInterface/LevelHolder_4"));
		Open("LevelButton");
		Assert.Null(Host.Find("Level0_MapInterface"));
		Assert.NotNull(Host.Find("Level0SecondClick_MapInterface/PlayButton"));
		// Selecting the level again shows the hint again, once: Play takes it away.
		Open("LevelButton");
		Assert.True(Host.Click("PlayButton"));
		Assert.Null(Host.Find("Level0SecondClick_MapInterface"));
		StartGame();
		Assert.Null(Host.Find("Level0_MapInterface"));
	}

	[Fact]
	public void SmallPopups_OpenAndClose()
	{
		// Cleared first, so any URL seen afterwards was opened by the rate button in this test.
		Application.lastOpenedURL = null;
		StartWith(s => s.levelNumber = 5);
		Assert.Equal("RatePopup", Host.CurrentPopup.name);
		Open("RateButton");
		Assert.Null(Host.CurrentPopup);
		Assert.True(Status.RateSeen);
		Assert.NotNull(Application.lastOpenedURL);
		Assert.True(Host.Click("ShopFuelButton"));

		// This overwrites the save in the same folder. At level 6 with rating done, the garage
		// popup shows instead.
		StartWith(s => { s.levelNumber = 6; s.rateSeen = true; });
		Assert.Equal("PresentGaragePopup", Host.CurrentPopup.name);
		Open("CloseButton");
		Assert.Null(Host.CurrentPopup);
		Assert.True(Status.GarageSeen);

		int shown = Advertisements.InterstitialsShown;
		// Restarting on the same folder with runGameFromStart set shows the interstitial popup
		// within half a second. Three seconds later one interstitial has been counted and the map
		// is up.
		Host.Start(dataPath);
		GameManager.Instance.runGameFromStart = true;
		Host.Wait(0.5f);
		Assert.Equal("InterstitialPopup", Host.CurrentPopup.name);
		Host.Wait(3);
		Assert.Equal((1, "MapInterface"), (Advertisements.InterstitialsShown - shown, Host.CurrentInterface.name));
	}

	[Fact]
	public void Notifications_ScheduledOnFocusLossCancelledOnReturn()
	{
		// Energy is 5 with its timer 4 minutes old, and vehicle slot 1 has been delivering for 20
		// minutes, its time written as DateTime.ToBinary text.
		StartWith(s => { s.energy = 5; s.deliveryTimeForCars[1].delivering = true; s.deliveryTimeForCars[1].time = DateTime.Now.AddMinutes(-20).ToBinary().ToString(); }, ("EnergyFile", 4 / 60.0));
		// Cleared so only the notifications scheduled by the focus loss are counted.
		AndroidNotifications.Scheduled.Clear();
		Engine.SetFocus(false);
		// ToDictionary throws on a repeated id, so this also checks that each id is scheduled only
		// once.
		var delays = AndroidNotifications.Scheduled.ToDictionary(n => n.id, n => n.delay.TotalMinutes);
		Assert.Equal(new[] { 1, 2, 3 }, delays.Keys.OrderBy(i => i));
		Assert.InRange(delays[1], 45, 46); // 6 minutes to the next unit, then 4 more of 10
		Assert.InRange(delays[2], 23 * 60, 24 * 60);
		Assert.InRange(delays[3], 39, 40); // the 1-hour tug ordered 20 minutes ago
		Engine.SetFocus(true);
		Assert.Empty(AndroidNotifications.Scheduled);
	}
}
