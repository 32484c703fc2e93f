/*
 * Drives the game end to end through the base class's Host and Status. It checks three things:
 * starting shows the map, progress is saved on quit and loaded on restart, and closing popups
 * steps back through the popups that were opened. Each test calls StartGame first, clicks objects
 * by name, and then checks object names, texts and CanvasGroup interactable flags.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void StartBringsUpTheMapWithItsLevelsAndSelectingOneShowsItsRequirement()
	{
		StartGame();

		Assert.Equal("MapInterface", Host.CurrentInterface.name);
		Assert.True(Host.CurrentInterface.GetComponent<CanvasGroup>().interactable);
		Assert.Equal("Level_0", Host.Find("LevelsHolder/LevelHolder_4/Level_0").name);
		// Level_3 must not be found at start, so not every level is shown.
		Assert.Null(Host.Find("Level_3"));
		Assert.Equal("10", Host.Find("TopBar/Fuel").GetComponent<Text>().text);

		Assert.True(Host.Click("Level_0/LevelButton"));
		Assert.Equal("500", Host.Find("AvailablePopup/Reward").GetComponent<Text>().text);
		Assert.Equal("Airport Shuttle", Host.Find("AvailablePopup/VehicleType").GetComponent<Text>().text);
	}

	[Fact]
	public void ProgressSurvivesARestartAndANewPlayerGetsTheDefaults()
	{
		StartGame();
		Assert.Equal(0, Status.TotalCoins);
		Assert.Equal(10, Status.Energy);
		Assert.Equal(CarUpgrades.Upgrade1, Status.GetAvailableCar(CarCategories.AirportBus));

		Status.TotalCoins = 1234;
		Status.AddPlayedLevel("Level_0");
		Host.Quit();
		// The saved file is read right after Quit and before Start, so the coin total has to be
		// written at quit time.
		Assert.Contains("\"totalCoins\":1234", File.ReadAllText(Path.Combine(dataPath, GameStatusTracker.fileName)));
		Host.Start(dataPath);
		Host.Wait(3);

		Assert.Equal(1234, Status.TotalCoins);
		Assert.Contains("Level_0", Status.GetPlayedLevels());
		// Once Level_0 is recorded as played, it is no longer found and Level_1 appears instead.
		Assert.Null(Host.Find("Level_0"));
		Assert.NotNull(Host.Find("Level_1"));
	}

	[Fact]
	public void ParentPopupReopensThePreviousPopupAndClosesWhenThereIsNone()
	{
		StartGame();
		Click("ShopCoinsButton");
		Click("Button_1");
		Assert.Equal("BuyConfirmationPopup", Host.CurrentPopup.name);
		Assert.Equal("Purchase Failed", Host.Find("BuyConfirmationPopup/Info").GetComponent<Text>().text);

		Click("CloseButton");
		Assert.Equal("ShopCoinsPopup", Host.CurrentPopup.name);
		// While any popup is open the interface underneath stays non-interactable. It becomes
		// interactable again only after the last popup closes.
		Assert.False(Host.CurrentInterface.GetComponent<CanvasGroup>().interactable);

		Click("CloseButton");
		Assert.Null(Host.CurrentPopup);
		Assert.True(Host.CurrentInterface.GetComponent<CanvasGroup>().interactable);
	}

	/// <summary>
	/// Fails the test if Host.Click returns false. Otherwise it waits one step so the next popup is
	/// in place before anything is asserted.
	/// </summary>
	static void Click(string name)
	{
		Assert.True(Host.Click(name));
		Host.Wait(1);
	}
}
