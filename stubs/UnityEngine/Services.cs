// Stand-in for the Unity engine host: log, PlayerPrefs and persistentDataPath on disk, screen, layers and input that the host program sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>Off by default; the host turns it on to see the game's log on the error stream.</summary>
		public static bool echo;
		public static void Log(object message) { if (echo) Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { if (echo) Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("exception: " + e); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, OSXPlayer }

	public static class Application
	{
		/// <summary>Where the game keeps its save file; the host may point it elsewhere.</summary>
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "AirportGame");
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		/// <summary>The last address the game asked to open; no browser is started.</summary>
		public static string lastOpenedURL;
		public static void OpenURL(string url) { lastOpenedURL = url; }
	}

	/// <summary>Key-value settings kept in one JSON file under persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key, string defaultValue = "") { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { string v; return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	/// <summary>The project's layer names, as its settings hold them.</summary>
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Truck", "Buildings", "Bot", "Airplane", "People" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public enum KeyCode { None, UpArrow, DownArrow, LeftArrow, RightArrow, LeftControl }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>The player's input; the host sets it, as the device would.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		static int releasedFrame;
		public static readonly List<Touch> touches = new List<Touch>();
		public static Vector3 acceleration;
		public static Vector3 mousePosition;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static void SetKey(KeyCode key, bool down)
		{
			if (down) held.Add(key);
			else if (held.Remove(key))
			{
				// Keys let go for an earlier frame are up no longer.
				if (releasedFrame != Time.frameCount + 1) released.Clear();
				released.Add(key);
				releasedFrame = Time.frameCount + 1;
			}
		}
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return releasedFrame == Time.frameCount && released.Contains(key); }
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void Reset()
		{
			held.Clear();
			released.Clear();
			touches.Clear();
			axes.Clear();
			acceleration = mousePosition = Vector3.zero;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public class GUIStyle { }
	public static class GUI { public static void Label(Rect position, string text, GUIStyle style) { } }
	public static class Gizmos { public static void DrawCube(Vector3 center, Vector3 size) { } }
}
