// The host's part: builds in code what the engine's scenes hold, and plays the player (clicks, keys, time, focus).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	/// <summary>Starts the game as the first scene would: its canvases, camera and the GameManager object with AllSounds.</summary>
	public static void Start(string dataPath = null)
	{
		Engine.Reset();
		if (dataPath != null) Application.persistentDataPath = dataPath;
		Engine.SceneBuilder = BuildScene;
		Engine.OpenFirstScene(SceneNames.Garage.ToString());
		var manager = new GameObject("GameManager");
		AllSounds sounds = manager.AddComponent<AllSounds>();
		sounds.testSound = Enum.GetNames(typeof(SoundNames)).ToList();
		GameManager game = manager.AddComponent<GameManager>();
		game.showTitleScreen = true;
		game.typeToLoad = LoadingType.Interface;
		game.whatToLoad = GUIInterfaceNames.MapInterface.ToString();
	}

	/// <summary>What each scene holds besides the objects that stay loaded.</summary>
	static void BuildScene(string scene)
	{
		// The canvases stay loaded, as the loading overlay on them covers the change of scene.
		if (GameObject.Find("PopupCanvas") == null)
		{
			UnityEngine.Object.DontDestroyOnLoad(new GameObject("InterfaceCanvas").AddComponent<Canvas>());
			UnityEngine.Object.DontDestroyOnLoad(new GameObject("PopupCanvas").AddComponent<Canvas>());
			// The canvases lie at z 0 in front of their camera (60 degrees of view), one unit to a screen pixel.
			Camera canvasCamera = new GameObject("CanvasCamera").AddComponent<Camera>();
			canvasCamera.transform.position = new Vector3(0, 0, -(float)(Screen.height / 2 / Math.Tan(Math.PI / 6)));
			UnityEngine.Object.DontDestroyOnLoad(canvasCamera);
		}
		if (scene == SceneNames.InGame.ToString()) InGameScene.Build();
		else GarageScene.Build(scene == SceneNames.Garage_Premium.ToString());
	}

	/// <summary>The player closes the game: focus goes, as the device reports, then the engine destroys the scene's objects.</summary>
	public static void Quit()
	{
		Engine.SetFocus(false);
		Engine.Reset();
	}

	/// <summary>Lets the given seconds of game time pass, frame by frame.</summary>
	public static void Wait(float seconds) { Engine.Run(seconds); }

	/// <summary>Finds an active object by name, or by the end of its path ("Level_0/LevelButton").</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		return Engine.Objects.Where(o => o.activeInHierarchy && EndsWith(o.transform, parts))
			.OrderByDescending(o => o.GetComponent<Selectable>() != null && o.GetComponent<Selectable>().IsInteractable()).FirstOrDefault();
	}

	static bool EndsWith(Transform t, string[] parts)
	{
		for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
		{
			if (t == null || t.name != parts[i]) return false;
		}
		return true;
	}

	/// <summary>Presses and releases a button as a finger would; false when no button of that name can be pressed.</summary>
	public static bool Click(string path)
	{
		GameObject target = Find(path);
		Button button = target == null ? null : target.GetComponent<Button>();
		if (button == null || !button.IsInteractable()) return false;
		var data = new PointerEventData();
		button.OnPointerDown(data);
		button.OnPointerClick(data);
		Engine.Step();
		return true;
	}

	/// <summary>Rests a finger on a button where it stands on the screen (or lifts it) without a click.</summary>
	public static bool Hold(string path, bool down)
	{
		GameObject target = Find(path);
		Button button = target == null ? null : target.GetComponent<Button>();
		if (button == null || !button.IsInteractable()) return false;
		Vector2 at = ScreenPosition(target);
		if (down)
		{
			var finger = new PointerEventData { pointerId = Input.touchCount, position = at };
			Input.touches.Add(new Touch { fingerId = finger.pointerId, position = at });
			button.OnPointerEnter(finger);
			button.OnPointerDown(finger);
		}
		else
		{
			Input.touches.RemoveAll(t => t.position.Equals(at));
			button.OnPointerExit(new PointerEventData());
			button.OnPointerClick(new PointerEventData());
		}
		return true;
	}

	/// <summary>Where an object of the canvases stands on the screen, in pixels.</summary>
	public static Vector2 ScreenPosition(GameObject target)
	{
		return GeneralFunctions.WorldToScreen(target.transform.position, GameObject.Find("CanvasCamera").GetComponent<Camera>());
	}

	public static GameObject CurrentInterface { get { return GameManager.Instance.AssetsLoader.currentInterface; } }
	public static GameObject CurrentPopup { get { return GameManager.Instance.AssetsLoader.CurrentPopUp(); } }

	/// <summary>What the player sees: the screen, the popup, their texts and the buttons that can be pressed.</summary>
	public static string Describe()
	{
		var sb = new StringBuilder();
		GameObject screen = CurrentInterface, popup = CurrentPopup;
		sb.AppendLine("screen: " + (screen ? screen.name : "loading") + (popup ? "   popup: " + popup.name : ""));
		foreach (GameObject view in new[] { screen, popup }.Where(v => v))
		{
			var texts = view.GetComponentsInChildren<Text>().Where(t => t.text.Length > 0).Select(t => t.name + ": " + t.text.Replace("\n", " "));
			sb.AppendLine("  " + view.name + " texts: " + string.Join(" | ", texts));
			var buttons = view.GetComponentsInChildren<Button>().Where(b => b.IsInteractable()).Select(b => Name(b.transform, view.transform));
			sb.AppendLine("  " + view.name + " buttons: " + string.Join(", ", buttons));
		}
		return sb.ToString();
	}

	static string Name(Transform t, Transform view)
	{
		int same = view.GetComponentsInChildren<Transform>().Count(o => o.name == t.name);
		return same > 1 && t.parent != null ? t.parent.name + "/" + t.name : t.name;
	}
}
