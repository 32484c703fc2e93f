// The example: starts the game in the host and reads the player's commands, one a line, printing what the player sees after each.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const string Help = "commands: click NAME | hold NAME | let NAME | press KEY | release KEY | tilt X | touch NAME DX DY | untouch | wait SECONDS | focus on|off | quit";

	public static void Main(string[] args)
	{
		Debug.echo = Array.IndexOf(args, "--log") >= 0;
		Host.Start();
		Host.Wait(3);
		Console.WriteLine(Host.Describe());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splits at the first space only, so "touch InterfaceSteeringWheel 0 -100" gives the
			// command "touch" and one argument "InterfaceSteeringWheel 0 -100", which Touch splits
			// again.
			string[] words = line.Trim().Split(new[] { ' ' }, 2);
			string arg = words.Length > 1 ? words[1].Trim() : "";
			switch (words[0])
			{
				// Blank lines and unknown commands go straight to the next line; every other
				// command ends by printing the description.
				case "": continue;
				case "quit": Host.Quit(); return;
				// One second of game time passes after each click, even one that found no button.
				case "click": if (!Host.Click(arg)) Console.WriteLine("no button " + arg + " to press"); Host.Wait(1); break;
				case "hold": if (!Host.Hold(arg, true)) Console.WriteLine("no button " + arg + " to hold"); break;
				case "let": Host.Hold(arg, false); break;
				case "press": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), true); break;
				case "release": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg), false); break;
				// Only the x axis is set; y and z go back to 0.
				case "tilt": Input.acceleration = new Vector3(float.Parse(arg, CultureInfo.InvariantCulture), 0, 0); break;
				case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
				// Any argument other than "on" takes focus away.
				case "focus": Engine.SetFocus(arg == "on"); break;
				case "touch": Touch(arg.Split(' ')); break;
				case "untouch": Input.touches.Clear(); break;
				default: Console.WriteLine(Help); continue;
			}
			Console.WriteLine(Host.Describe());
		}
		// The end of input quits just as the quit command does.
		Host.Quit();
	}

	/// <summary>One finger on the screen, DX DY pixels from the named object (as "touch InterfaceSteeringWheel 0 -100").</summary>
	static void Touch(string[] words)
	{
		// For example, an object at (400, 300) with "0 -100" puts the finger at (400, 200).
		Vector2 at = Host.ScreenPosition(Host.Find(words[0])) + new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
		// Any earlier touches, including fingers rested with hold, are dropped, so this one finger
		// is alone on the screen.
		Input.touches.Clear();
		Input.touches.Add(new Touch { position = at });
		Input.mousePosition = at;
	}
}
