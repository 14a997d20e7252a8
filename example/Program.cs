/*
 * Runs the game from a script of player commands. Arguments are read first, and only then is the
 * game started at the menu. Each input line is cut at '#' and split on whitespace, echoed, and
 * dispatched by Run to one Player call. The first failure of the caught kinds stops the run with
 * exit code 1 and a message giving the line number. Reaching the end of the input, or asking for
 * --help, gives exit code 0.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game at the menu and plays the player's input, one command a line, from a file or
/// standard input. PlayerPrefs go to a fresh file unless --prefs names one to keep.
/// </summary>
public static class Program
{
	const string Help = @"commands (one a line, # starts a comment):
  frames N            run N frames
  tap X Y             release the mouse at a screen point (y up) and run that frame
  tap NAME [CAMERA]   tap where an object shows through a camera (main by default)
  gui CONTENT         tap the GUI button drawn last frame with that texture or text
  click BUTTON        click a UI button of the menu
  press KEY / release KEY   a key goes down / up (Escape, R, LeftArrow, RightArrow)
  speed V             give the kart a speed along its heading
  place NAME | place X Y Z  put the kart at an object or a point
  touch NAME [TARGET] the kart (or TARGET) touches an object
  stay NAME [TARGET]  the kart (or TARGET) stays inside a trigger
  print               print the screen";

	public static int Main(string[] args)
	{
		string input = null;
		// A new GUID per run gives each run an empty prefs file of its own, so saved progress
		// never carries over unless --prefs is given.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "kartgame-" + Guid.NewGuid() + ".prefs");
		for (int i = 0; i < args.Length; i++)
		{
			// --prefs takes the following argument as the prefs path and skips past it.
			if (args[i] == "--prefs" && i + 1 < args.Length)
				PlayerPrefs.path = args[++i];
			else if (args[i] == "--help")
			{
				Console.WriteLine(Help);
				return 0;
			}
			else
				input = args[i];
		}
		TextReader reader = input != null ? File.OpenText(input) : Console.In;
		// Started only after the arguments are read, so --help returns without loading any scene.
		Player.Start();
		string line;
		// Counts every line, blank and comment lines included, so reported numbers match the file.
		int number = 0;
		while ((line = reader.ReadLine()) != null)
		{
			number++;
			// A null separator splits on whitespace and drops empty entries, so "tap 10  20 # x"
			// gives tap, 10, 20. A line holding only a comment gives no words and is skipped.
			string[] w = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				Run(w);
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException || e is InvalidOperationException)
			{
				Console.Error.WriteLine("line " + number + ": cannot do '" + line.Trim() + "' here (" + e.Message + ")");
				return 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Invariant culture, so "1.5" parses the same on every system locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "frames": Player.Frames(int.Parse(w[1])); break;
			case "tap":
				// Exactly two words after tap, with a numeric first one, mean a point. Anything
				// else means an object name, optionally followed by a camera name.
				if (w.Length == 3 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
					Player.Tap(x, F(w[2]));
				else
					Player.Tap(w[1], w.Length > 2 ? w[2] : null);
				break;
			// Joins the remaining words, so GUI content that contains spaces can be matched.
			case "gui": Player.TapGui(string.Join(" ", w, 1, w.Length - 1)); break;
			case "click": Player.Click(w[1]); break;
			// The key name must be a KeyCode member name, such as LeftArrow.
			case "press": Player.Press(Enum.Parse<KeyCode>(w[1])); break;
			case "release": Player.Release(Enum.Parse<KeyCode>(w[1])); break;
			case "speed": Player.Speed(F(w[1])); break;
			case "place":
				// Three numbers mean a point. Otherwise the first word names an object.
				if (w.Length == 4)
					Player.Place(new Vector3(F(w[1]), F(w[2]), F(w[3])));
				else
					Player.Place(w[1]);
				break;
			case "touch": Player.Touch(w[1], w.Length > 2 ? w[2] : null); break;
			case "stay": Player.Stay(w[1], w.Length > 2 ? w[2] : null); break;
			case "print": Console.WriteLine(Player.Screen()); break;
			default: throw new FormatException("unknown command; see --help");
		}
	}
}
