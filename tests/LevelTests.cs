/*
 * Plays levels end to end with the keyboard through the host. StartOnSave writes a save with
 * keyboard input, optionally edited, and starts the game. Play then opens a level from the map and
 * closes whichever start popups appear, while Load skips the map and loads a level's scene
 * directly. Hold presses keys through Input and advances time in 0.1-second steps until its time
 * runs out or its condition holds.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Playing a level from the map to its end, driven with the keyboard.</summary>
public class LevelTests : GameTest
{
	/// <summary>Plays the level from the map, on a save that drives with the keyboard.</summary>
	void Play(string level = "Level_0", Action<SavedProperties> edit = null)
	{
		StartOnSave(edit);
		Assert.True(Host.Click(level + "/LevelButton"));
		Assert.True(Host.Click("PlayButton"));
		Host.Wait(4);
		// Either popup may be absent; Click then gives false and no time passes.
		if (Host.Click("TextPopup/CloseButton")) Host.Wait(1);
		if (Host.Click("SelectControlsPopup/CloseButton")) Host.Wait(1);
	}

	void StartOnSave(Action<SavedProperties> edit = null)
	{
		// Keyboard input is saved, so the arrow keys and Left Control drive the car.
		var save = new SavedProperties { selectedInput = InputOptions.Keyboard };
		if (edit != null) edit(save);
		SaveManager.Instance.Save(save, dataPath + "/" + GameStatusTracker.fileName, (r, m) => { }, false);
		StartGame();
	}

	/// <summary>Loads the level as the map's play does, whatever vehicle it needs.</summary>
	void Load(int level)
	{
		StartOnSave();
		// The level is set on the status directly before loading, so no map screen or vehicle
		// choice is involved.
		Status.CurrentLevel = level;
		GameManager.Instance.AssetsLoader.Load("InGame", "InGameInterface");
		Host.Wait(4);
	}

	static CarController Car { get { return LevelManager.Instance.GetCarController(); } }
	static string PopupName { get { return Host.CurrentPopup ? Host.CurrentPopup.name : null; } }
	static string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }

	/// <summary>Holds the keys for the given time, or until the condition holds.</summary>
	static void Hold(float seconds, Func<bool> until, params KeyCode[] keys)
	{
		foreach (KeyCode k in keys) Input.SetKey(k, true);
		// The until condition is checked before each step, so a condition that is already true
		// means no wait at all; 1.5 seconds gives about 15 steps.
		for (float t = 0; t < seconds && !until(); t += 0.1f) Host.Wait(0.1f);
		foreach (KeyCode k in keys) Input.SetKey(k, false);
	}

	/// <summary>Left Control switches between drive and reverse.</summary>
	static void SwitchDirection() { Input.SetKey(KeyCode.LeftControl, true); Host.Wait(0.05f); Input.SetKey(KeyCode.LeftControl, false); Host.Wait(0.05f); }

	[Fact]
	public void PlaySpendsFuelAndBuildsTheLevel()
	{
		Play();
		Assert.Equal(9, Status.Energy);
		Assert.Equal("InGameInterface", Host.CurrentInterface.name);
		Assert.Equal("Level_0", Text("InGameInterface/Level"));
		// This is Level_0's start, x 414 facing yaw 90, which later checks on x and yaw rely on.
		Assert.Equal(new Vector3(414, 0, -195), Car.transform.position);
		Assert.NotNull(GameObject.Find("RoadBlock_0"));
		Assert.NotNull(GameObject.Find("ParkingAirportBus1(Clone)"));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void KeyboardDrivesSteersAndReversesTheCar()
	{
		Play();
		Hold(1.5f, () => false, KeyCode.UpArrow);
		Assert.True(Car.transform.position.x > 416 && Car.GetCarVelocity() > 2);
		// The minimap turns the heading (east) up: the parking straight ahead stays straight above the player's marker.
		Minimap map = Host.Find("Minimap").GetComponent<Minimap>();
		Assert.InRange(map.parking.position.x - map.mapPlayer.position.x, -0.05f, 0.05f);
		Hold(0.5f, () => false, KeyCode.DownArrow);
		// Half a second of DownArrow brakes the car to a stop.
		Assert.Equal(0, Car.GetCarVelocity());
		float x = Car.transform.position.x;
		SwitchDirection();
		Hold(1, () => false, KeyCode.UpArrow, KeyCode.LeftArrow);
		Assert.True(Car.transform.position.x < x);
		// Precision 0 compares the yaw rounded, so the reverse with LeftArrow must have turned the
		// car by at least about half a degree.
		Assert.NotEqual(90, Car.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void PeopleBoardAtTheFirstParkingBeforeTheLevelCanEnd()
	{
		Play("Level_1", s => s.playedLevels.Add("Level_0"));
		Assert.Equal(3, Engine.Objects.Count(o => o.name == "Waits"));
		// The car drives until boarding starts, at most 10 seconds, and is then held in place
		// whether UpArrow is pressed or not.
		Hold(10, () => Host.Find("Boarding") != null, KeyCode.UpArrow);
		Vector3 stop = Car.transform.position;
		Hold(2, () => false, KeyCode.UpArrow);
		Assert.Equal(stop, Car.transform.position);
		Assert.Null(PopupName);
		// Waits up to 30 seconds for boarding to end, after which none of the three waiting
		// passengers remains.
		for (int i = 0; i < 30 && Host.Find("Boarding") != null; i++) Host.Wait(1);
		Assert.Equal(0, Engine.Objects.Count(o => o.name == "Waits"));
		Hold(10, () => PopupName != null, KeyCode.UpArrow);
		Assert.Equal("LevelCompletePopup", PopupName);
	}

	[Fact]
	public void HitsTakeLifeUntilTheLevelFailsAndAVideoContinuesIt()
	{
		Play();
		// Each round reverses for 2.5 seconds, drives forward for 1.2 seconds and brakes, ramming
		// until a popup opens or 12 rounds pass.
		for (int i = 0; i < 12 && PopupName == null; i++)
		{
			SwitchDirection();
			Hold(2.5f, () => PopupName != null, KeyCode.UpArrow);
			SwitchDirection();
			Hold(1.2f, () => PopupName != null, KeyCode.UpArrow);
			Hold(0.3f, () => false, KeyCode.DownArrow);
		}
		Assert.Equal("LevelFailedPopup", PopupName);
		Assert.True(Car.GetLife() <= 0);
		Assert.True(LevelManager.Instance.LevelIsEnded());
		Host.Wait(1);
		// Continuing by video gives the car back 50 life and reopens the level.
		Assert.True(Host.Click("ContinueButton"));
		Host.Wait(1);
		Assert.Null(PopupName);
		Assert.Equal(50, Car.GetLife());
		Assert.False(LevelManager.Instance.LevelIsEnded());
		// A vehicle that still has a shield (a trailer has its own) brings the hidden shield bar back.
		Assert.Null(Host.Find("InGameInterface/Shield"));
		InGameInterface.TriggerLifeChangeEvent(0.5f, 0.5f);
		Assert.NotNull(Host.Find("InGameInterface/Shield"));
	}

	[Fact]
	public void DrivingIntoTheParkingCompletesTheLevel_TheRewardIsShownMoneyAndProgressSavedAndNextPlaysTheNextLevel()
	{
		Play();
		Hold(10, () => PopupName != null, KeyCode.UpArrow);
		Assert.Equal("LevelCompletePopup", PopupName);
		// The spot spans x 439 to 449, and the car's centre must stay 4 inside either end.
		Assert.InRange(Car.transform.position.x, 439 + 4, 449 - 4);
		Host.Wait(1);
		// With no damage there is no penalty, so the earnings equal the 500 reward.
		Assert.Equal(new[] { "500", "-0", "500" }, new[] { Text("Reward"), Text("Penalty"), Text("Earnings") });
		Assert.True(Host.Click("NextLevelButton_LevelCompleted"));
		Host.Wait(4);
		Assert.Equal(500, Status.TotalCoins);
		Assert.Equal(new[] { "Level_0" }, Status.GetPlayedLevels());
		Assert.Equal(2, Status.LevelNumber);
		// Finishing Level_0 opens the AirplaneTug category. Next loads Level_1 and spends a second
		// unit of fuel.
		Assert.True(Status.IsCategoryAvailable(CarCategories.AirplaneTug));
		Assert.Equal("Level_1", Text("InGameInterface/Level"));
		Assert.Equal(8, Status.Energy);
		string saved = System.IO.File.ReadAllText(dataPath + "/" + GameStatusTracker.fileName);
		// The save file is JSON text that holds the new coin total and the played level.
		Assert.Contains("\"totalCoins\":500", saved);
		Assert.Contains("Level_0", saved);
	}

	[Fact]
	public void DamageTakesHalfItsPercentOffTheRewardAndAVideoDoublesTheEarnings()
	{
		Play();
		SwitchDirection();
		Hold(2.5f, () => false, KeyCode.UpArrow);
		SwitchDirection();
		int damage = (int)(100 - Car.GetLife());
		// damage / 2 is integer division. For example, life 83.4 gives damage 16, then 8 * 500 /
		// 100 = 40 off, earnings of 460, doubled by the video to 920.
		int penalty = (int)(damage / 2 * 500 / 100f);
		Assert.True(penalty > 0);
		Hold(10, () => PopupName != null, KeyCode.UpArrow);
		Assert.Equal("LevelCompletePopup", PopupName);
		Host.Wait(1);
		Assert.Equal("-" + penalty, Text("Penalty"));
		Assert.Equal((500 - penalty).ToString(), Text("Earnings"));
		Assert.True(Host.Click("VideoRewardButton"));
		Host.Wait(1);
		Assert.Equal(2 * (500 - penalty), Status.TotalCoins);
		Assert.True(Host.Click("MenuButton_LevelCompleted"));
		Host.Wait(4);
		// Going back to the map keeps the doubled total.
		Assert.Equal(2 * (500 - penalty), Status.TotalCoins);
		Assert.Equal("MapInterface", Host.CurrentInterface.name);
	}

	[Theory]
	[InlineData(0, 90, ParkingResult.Outside)]
	[InlineData(7.5f, 90, ParkingResult.OnParking)]
	[InlineData(12, 90, ParkingResult.Correct)]
	[InlineData(12, 270, ParkingResult.WrongWay)]
	public void ParkingJudgesWhereAndWhichWayTheCarStands(float x, float yaw, ParkingResult expected)
	{
		var parking = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ParkingSpaces/ParkingAirportBus1")).GetComponent<ParkingScript>();
		// The spot stands at x 12 facing yaw 90, and the car's 8-long body lies along its forward
		// axis. At x 0 the body spans -4 to 4, and at 7.5 it spans 3.5 to 11.5. At 12 it is
		// centred on the spot, facing with it at 90 or against it at 270.
		parking.Positionate(new SerializableTransform(new Vector3(12, 0, 0), new Vector3(0, 90, 0), Vector3.one));
		var car = new GameObject("Car");
		car.AddComponent<Rigidbody>();
		var body = new GameObject("Body");
		body.AddComponent<BoxCollider>().size = new Vector3(2.5f, 3, 8);
		body.transform.SetParent(car.transform);
		car.transform.position = new Vector3(x, 0, 0);
		car.transform.eulerAngles = new Vector3(0, yaw, 0);
		// Time passes before IsParked is asked, so the moved car is seen at its new place.
		Host.Wait(0.1f);
		Assert.Equal(expected, parking.IsParked());
	}

	[Fact]
	public void TheTrailerLevelEndsOnlyWithTheTrailerOnTheSpot()
	{
		Play("Level_3", s => { s.levelNumber = 4; s.playedLevels.AddRange(new[] { "Level_0", "Level_1", "Level_2" }); s.availableCarType[1] = CarUpgrades.Upgrade1; s.availableCategories[1] = true; });
		// The tug and its trailer each have their own CarController.
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(CarController)).Length);
		Hold(10, () => PopupName != null, KeyCode.UpArrow);
		Assert.Equal("LevelCompletePopup", PopupName);
		// The spot's floor runs from x -114 to -102; the tug's body ends 2 ahead of it, the trailer's 7 behind.
		Assert.InRange(Car.transform.position.x, -114 + 7, -102 - 2);
	}

	[Fact]
	public void AnOwnedPremiumVehiclesLevelStartsFromPlay()
	{
		Play("Level_5", s =>
		{
			// The seen flags stop the popups that would otherwise open on the map at level 7.
			s.levelNumber = 7; s.rateSeen = s.garageSeen = s.specialOfferSeen = true;
			// The Ambulance, fifth of the categories, owned.
			s.availableCarType.Add(CarUpgrades.Upgrade1);
			s.availableCategories.Add(true);
		});
		Assert.Equal("InGameInterface", Host.CurrentInterface.name);
		Assert.Equal("Level_5", Text("InGameInterface/Level"));
	}

	[Fact]
	public void BotsDrivingThroughTheAirplaneZoneLeaveThePlanesAlone()
	{
		Load(2);
		Host.Wait(40);
		// Forty seconds let the bots drive through the zone; no plane's Animator may have its stop
		// flag set.
		Assert.All(Engine.Objects.Where(o => o.name == "Airplane"), plane => Assert.False(plane.GetComponent<Animator>().GetBool("stop")));
	}
}
