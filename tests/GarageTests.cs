/*
 * Plays the garage through the host on a level-6 save with the given coins and credits.
 * OpenGarageOnPassengerBus reaches the garage from a locked level. BuyPassengerBus builds on it:
 * it buys the bus and returns the bus's delivery record, which the tests then backdate or pay to
 * finish.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The garage (browse, buy, delivery, deliver now) and the premium garage.</summary>
public class GarageTests : GameTest
{
	/// <summary>Starts on a save at level 6 (both garage buttons shown) with the given money and credits.</summary>
	void StartWith(int coins, int credits)
	{
		// The rate and garage popups are marked seen, so no popup covers the map at level 6.
		var save = new SavedProperties { levelNumber = 6, garageSeen = true, rateSeen = true, totalCoins = coins, totalHardCurrency = credits };
		SaveManager.Instance.Save(save, dataPath + "/" + GameStatusTracker.fileName, (r, m) => { }, false);
		StartGame();
	}

	static string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }

	/// <summary>
	/// The button name is the assert message, so a failed click names its button.
	/// </summary>
	void Click(string button, float wait = 1) { Assert.True(Host.Click(button), button); Host.Wait(wait); }

	/// <summary>The locked level that needs the Passenger Bus sends its player to the garage on that bus.</summary>
	void OpenGarageOnPassengerBus(int coins, int credits)
	{
		StartWith(coins, credits);
		Click("Level_4/LevelButton");
		Click("PlayButton", 3);
		Assert.Equal("Passenger Bus", Text("Car/Name"));
	}

	DeliveryTimeForCars BuyPassengerBus()
	{
		// 50000 coins pay for the bus and leave 2000. The 100 credits later pay the 30-credit
		// deliver-now, leaving 70.
		OpenGarageOnPassengerBus(50000, 100);
		Click("BuyButton");
		Assert.Equal("BuyVehiclePopup", Host.CurrentPopup.name);
		Assert.NotNull(Host.Find("BuyButton_BuyVehiclePopup/BuyButtonPopup"));
		Click("BuyButtonPopup");
		Assert.Null(Host.Find("BuyButton_BuyVehiclePopup"));
		Assert.Equal(2000, Status.TotalCoins);
		// The bus is the AirportBus category's Upgrade2. The returned record is the one the game
		// updates, so changing its time reaches the game.
		return Status.GetGetDeliveryTimeForSelectedCar(CarCategories.AirportBus, CarUpgrades.Upgrade2);
	}

	[Fact]
	public void Garage_BrowsesCategoriesAndCars()
	{
		StartWith(0, 0);
		Click("Garage", 3);
		Assert.Equal("Airport Shuttle", Text("Car/Name"));
		// The first car has no Left arrow. The truck category holds three cars, and the third has
		// no Right arrow.
		Assert.Null(Host.Find("Left"));
		Click("TruckButton", 2);
		Click("Right", 2);
		Click("Right", 2);
		Assert.Equal("Heavy Duty Truck", Text("Car/Name"));
		Assert.Equal("III", Text("Car/Tier"));
		Assert.Null(Host.Find("Right"));
		Assert.False(Host.Click("TruckButton"));
	}

	[Fact]
	public void Garage_BuyStartsDeliveryThatEndsOwnedAndOpensTheLevel()
	{
		DeliveryTimeForCars delivery = BuyPassengerBus();
		Assert.True(delivery.delivering);
		Assert.Equal("Available In:", Text("DeliveryText"));
		// Delivery takes an hour, so the clock starts just under it.
		Assert.StartsWith("00:59:", Text("DeliveryTime"));

		// The hour passes while the player looks at another car: that car stays for sale.
		Click("TaxiButton", 2);
		// The order is backdated two hours and checked at once instead of waiting out the hour.
		delivery.time = DateTime.Now.AddHours(-2).ToBinary().ToString();
		GameManager.Instance.TimeDeliveryManager.CheckIfVehiclesAreDelivered();
		Host.Wait(1);
		Assert.False(delivery.delivering);
		Assert.Equal(CarUpgrades.Upgrade2, Status.GetAvailableCar(CarCategories.AirportBus));
		Assert.NotNull(Host.Find("Lock"));

		Click("MapButton", 3);
		Assert.NotNull(Host.Find("Level_4/LevelButton"));
		Click("Level_4/LevelButton");
		Assert.True(Host.Find("AvailablePopup").activeSelf);
	}

	[Fact]
	public void Garage_DeliverNowPaysCreditsAndOwnsTheCar()
	{
		DeliveryTimeForCars delivery = BuyPassengerBus();
		Click("DeliverNowButton");
		Assert.Equal("30", Text("DeliveryNowVehiclePopup/Price"));
		Click("ConfirmButton");
		Assert.Equal(70, Status.TotalHardCurrency);
		Assert.False(delivery.delivering);
		Assert.Equal(CarUpgrades.Upgrade2, Status.GetAvailableCar(CarCategories.AirportBus));
		Assert.Null(Host.Find("DeliverNowButton"));
	}

	[Fact]
	public void Garage_WithTooLittleMoneyOpensNotEnoughMoney()
	{
		// 1000 coins are short of the bus's 48000 price, so nothing is bought.
		OpenGarageOnPassengerBus(1000, 0);
		Click("BuyButton");
		Assert.Equal("NotEnoughMoneyPopup", Host.CurrentPopup.name);
		Click("ClosePopupButton");
		Assert.Null(Host.CurrentPopup);
		Assert.Equal(1000, Status.TotalCoins);
		Assert.Equal(CarUpgrades.Upgrade1, Status.GetAvailableCar(CarCategories.AirportBus));
	}

	[Fact]
	public void PremiumGarage_SellsItsCategoriesForCredits()
	{
		// 1000 credits pay for the fire truck exactly, leaving none for the baggage tug.
		StartWith(0, 1000);
		Click("GaragePremium", 3);
		Assert.Equal("PremiumGarageInterface", Host.CurrentInterface.name);
		Assert.Equal("Ambulance", Text("Car/Name"));
		Assert.Null(Host.Find("Right"));
		Click("FireTruckButton", 2);
		Click("BuyButton");
		Click("BuyButtonPopup");
		Assert.Equal(0, Status.TotalHardCurrency);
		Assert.Equal(CarUpgrades.Upgrade1, Status.GetAvailableCar(CarCategories.FireTruck));
		Assert.True(Status.IsCategoryAvailable(CarCategories.FireTruck));
		// An owned car's buy button cannot be clicked.
		Assert.False(Host.Click("BuyButton"));

		Click("BaggageTugButton", 2);
		Click("BuyButton");
		Assert.Equal("NotEnoughHardCurrencyPopup", Host.CurrentPopup.name);
		Click("ShopButton");
		Assert.Equal("ShopHardCurrencyPopup", Host.CurrentPopup.name);
		Click("CloseButton", 2);
		Assert.Equal("PremiumGarageInterface", Host.CurrentInterface.name);
	}
}
