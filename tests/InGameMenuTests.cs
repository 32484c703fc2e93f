/*
 * Tests the in-game menus and the three control schemes through the host. Play restarts the game
 * on the test folder, opens Level_0, and closes its text popup and the controls popup after
 * picking a scheme. The tests then press keys through Input, hold on-screen buttons with Host.Hold
 * or write Input.touches directly, and advance time. They check the car's transform, popups,
 * cameras and sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The in-game popups, and driving with arrows, tilt or wheel.</summary>
public class InGameMenuTests : GameTest
{
	static Transform Car { get { return LevelManager.Instance.GetCarController().transform; } }
	/// <summary>
	/// Host.CurrentPopup is tested as a bool, so when no popup is open this gives null instead of
	/// throwing.
	/// </summary>
	static string PopupName { get { return Host.CurrentPopup ? Host.CurrentPopup.name : null; } }
	static string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }

	/// <summary>A new player starts the first level, reads its text and picks the controls in the popup that follows.</summary>
	void Play(string controls)
	{
		StartGame();
		Assert.True(Host.Click("Level_0/LevelButton"));
		Assert.True(Host.Click("PlayButton"));
		Host.Wait(4);
		Assert.Equal("TextPopup", PopupName);
		Assert.True(Host.Click("CloseButton"));
		Host.Wait(1);
		Assert.Equal("SelectControlsPopup", PopupName);
		Assert.True(Host.Click(controls));
		Host.Wait(1);
		Assert.True(Host.Click("CloseButton"));
		Host.Wait(1);
		Assert.Null(PopupName);
	}

	/// <summary>Holds the named buttons, a finger on each, for the given time.</summary>
	static void Hold(float seconds, params string[] buttons)
	{
		// All buttons are pressed before the wait so they act together, such as Accelerate with
		// TurnLeft; the results of the releases are not checked.
		foreach (string b in buttons) Assert.True(Host.Hold(b, true));
		Host.Wait(seconds);
		foreach (string b in buttons) Host.Hold(b, false);
	}

	[Fact]
	public void SelectControlsFromTheMapSavesTheChosenInput()
	{
		StartGame();
		Assert.True(Host.Click("SettingsButton"));
		Host.Wait(1);
		Assert.True(Host.Click("TiltRight"));
		Assert.Equal("TiltRight", Text("SelectControlsPopup/Selected"));
		Assert.True(Host.Click("CloseButton"));
		Host.Wait(1);
		Assert.Null(PopupName);

		// A fresh start on the same folder shows that the choice was saved.
		Host.Start(dataPath);
		Host.Wait(3);
		Host.Click("SettingsButton");
		Host.Wait(1);
		Assert.Equal("TiltRight", Text("SelectControlsPopup/Selected"));
	}

	[Fact]
	public void MenuPausesTheLevelTogglesSoundAndMusicAndResumes()
	{
		Play("Keyboard");
		Assert.True(Host.Click("Menu"));
		Host.Wait(1);
		Assert.Equal("InGameMenuPopup", PopupName);
		Vector3 stop = Car.position;
		Input.SetKey(KeyCode.UpArrow, true);
		Host.Wait(1);
		// Holding UpArrow for a second while the menu is open leaves the car still: the level is
		// paused.
		Assert.Equal(stop, Car.position);

		bool music = Status.MusicStatus;
		Assert.True(Host.Click("Sound_Button_InGameMenuPopup"));
		Assert.True(Host.Click("Music_Button_InGameMenuPopup"));
		// Sound is expected to be on at the start, while music is only checked as flipped.
		Assert.False(Status.FxStatus);
		Assert.Equal(!music, Status.MusicStatus);
		Assert.Equal("Off", Text("SoundState"));

		Assert.True(Host.Click("ResumeButton_InGameMenuPopup"));
		Host.Wait(1);
		// The key is released only after a second with the menu closed, so the car has driven more
		// than 1 unit along x.
		Input.SetKey(KeyCode.UpArrow, false);
		Assert.Null(PopupName);
		Assert.True(Car.position.x > stop.x + 1);
	}

	[Fact]
	public void MenuRestartsTheLevelAndGoesBackToTheMap()
	{
		Play("Keyboard");
		Input.SetKey(KeyCode.UpArrow, true);
		Host.Wait(1);
		Input.SetKey(KeyCode.UpArrow, false);
		Host.Click("Menu");
		Host.Wait(1);
		Assert.True(Host.Click("RestartButton_InGameMenuPopup"));
		Host.Wait(4);
		Assert.Equal(new Vector3(414, 0, -195), Car.position);
		// The restart spends a second unit of fuel: 8 here, against 9 after a single play.
		Assert.Equal(8, Status.Energy);
		// After a restart only the controls popup comes back, not the level's text.
		Assert.Equal("SelectControlsPopup", PopupName);
		Host.Click("CloseButton");
		Host.Wait(1);

		Host.Click("Menu");
		Host.Wait(1);
		Assert.True(Host.Click("MenuButton_InGameMenuPopup"));
		Host.Wait(4);
		Assert.Equal("MapInterface", Host.CurrentInterface.name);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CameraButtonCyclesTheCamerasAndHornButtonSoundsTheHorn()
	{
		Play("Keyboard");
		Camera main = GameObject.Find("MainCamera").GetComponent<Camera>();
		Camera driver = GameObject.Find("DriverCamera(Clone)").GetComponent<Camera>();
		Assert.True(Host.Click("CameraButton"));
		Assert.True(driver.enabled && !main.enabled);
		Assert.True(Host.Click("CameraButton"));
		Assert.True(main.enabled && !driver.enabled);

		Assert.True(Host.Click("HornButton"));
		Assert.Contains(GameManager.Instance.SoundLoader.GetComponents<AudioSource>(), s => s.clip.name == "Horn" && s.isPlaying);

		// With a finger resting on the horn, a second finger drags Rotate: the camera turns with it.
		Vector3 before = main.transform.position;
		Assert.True(Host.Hold("HornButton", true));
		Assert.True(Host.Hold("Rotate", true));
		// Touch 1 is the finger on Rotate. It keeps its place and gets a 20-pixel drag along x.
		Input.touches[1] = new Touch { fingerId = 1, position = Input.touches[1].position, deltaPosition = new Vector2(20, 0) };
		Host.Wait(1);
		Assert.NotEqual(before, main.transform.position);
	}

	[Fact]
	public void ParkingTheWrongWayShowsTheWarningAndClosingItResumes()
	{
		Play("Keyboard");
		// The car is placed on the parking facing yaw 270, the opposite of its starting heading of
		// 90.
		Car.position = new Vector3(444, 0, -195);
		Car.eulerAngles = new Vector3(0, 270, 0);
		Host.Wait(1);
		Assert.Equal("WrongWayPopup", PopupName);
		// The car is kinematic while the warning shows and is released when the warning closes.
		Assert.True(Car.GetComponent<Rigidbody>().isKinematic);
		Assert.True(Host.Click("CloseButton"));
		Host.Wait(1);
		Assert.Null(PopupName);
		Assert.False(Car.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void ArrowsTiltAndWheelEachDriveAndSteerTheCarWhenChosen()
	{
		Play("ArrowsLeft");
		Hold(1.5f, "Accelerate", "TurnLeft");
		// The car starts at x 414 heading yaw 90. Turning left lowers the yaw, and turning right
		// raises it.
		Assert.True(Car.position.x > 416);
		Assert.True(Car.eulerAngles.y < 89);
		Hold(1, "Brake");
		// Reverse makes Accelerate drive backwards, lowering x.
		Assert.True(Host.Click("Reverse"));
		float x = Car.position.x;
		Hold(1.5f, "Accelerate");
		Assert.True(Car.position.x < x);

		Play("TiltRight");
		// A tilt of 0.5 to the right steers right.
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Hold(1.5f, "Accelerate");
		Assert.True(Car.position.x > 416);
		Assert.True(Car.eulerAngles.y > 91);

		Play("WheelLeft");
		Vector2 center = Host.ScreenPosition(Host.Find("InterfaceSteeringWheel"));
		Assert.True(Host.Hold("InterfaceSteeringWheel", true));
		// The finger starts at the top of the wheel and moves to its right side, a quarter turn
		// clockwise, which steers right.
		Input.touches[0] = new Touch { position = center + new Vector2(0, 100) };
		Host.Wait(0.1f);
		Input.touches[0] = new Touch { position = center + new Vector2(100, 0) };
		Hold(1.5f, "Accelerate");
		Assert.True(Car.position.x > 416);
		Assert.True(Car.eulerAngles.y > 91);
		Assert.Empty(Engine.Exceptions);
	}
}
