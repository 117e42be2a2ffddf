using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The host's part, which Unity does on a phone: starts the game on a fresh scene, turns typed lines
/// into the phone's touches, keys and clicks, runs the frames and tells what the screen shows.
/// </summary>
public static class Host {
	/// <summary>A launch of the game; PlayerPrefs live in prefsFile, or in memory when it is null.</summary>
	public static void Launch(string prefsFile) {
		Unibiller.Reset();
		AdColony.Reset();
		Advertisement.Reset();
		GPGSUnityPlugin.Reset();
		Engine.Launch(Scene.Build, prefsFile);
	}

	public static void Wait(float seconds) {
		for (int f = 0; f < Math.Round(seconds * 60) && !Engine.quit; f++) Engine.Frame();
	}

	static bool Visible(Rect r) { return r.x < Screen.width && r.x + r.width > 0 && r.y < Screen.height && r.y + r.height > 0; }

	/// <summary>Each text and each button on the screen in the last frame, once each, in drawing order.</summary>
	public static List<string> Shown() {
		return GUI.drawn.Where(c => Visible(c.rect)).Select(c => c.button ? "[" + (c.text != "" ? c.text : c.style) + "]" : c.text)
			.Where(s => s != "").Distinct().ToList();
	}

	/// <summary>Plays one typed line; returns what the host has to say of it, or null.</summary>
	public static string Do(string line) {
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
			case "swipe":
				int way = Array.IndexOf(new[] { "up", "down", "left", "right" }, arg);
				if (way < 0) return "swipe up|down|left|right";
				float d = Screen.height / 10f, x = Screen.width / 2f, y = Screen.height / 2f;
				Touch(TouchPhase.Began, x, y);
				x += way == 2 ? -d : way == 3 ? d : 0;
				y += way == 0 ? d : way == 1 ? -d : 0;
				Touch(TouchPhase.Moved, x, y);
				Touch(TouchPhase.Ended, x, y);
				break;
			case "tap":
				var button = GUI.drawn.FirstOrDefault(c => c.button && Visible(c.rect) && (c.text == arg || c.style == arg));
				if (button.style == null) return "no button " + arg + " on the screen";
				GUI.click = new Vector2(button.rect.x + button.rect.width / 2, button.rect.y + button.rect.height / 2);
				Engine.Frame();
				break;
			case "back":
				Input.key = KeyCode.Escape;
				Engine.Frame();
				break;
			case "wait":
				float seconds;
				if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait SECONDS";
				Wait(seconds);
				return null;
			case "quit":
				Application.Quit();
				return null;
			default:
				return "type: swipe up|down|left|right, tap NAME, back, wait SECONDS or quit";
		}
		Engine.Frame();
		return null;
	}

	static void Touch(TouchPhase phase, float x, float y) {
		Input.touch = new Touch { phase = phase, position = new Vector2(x, y) };
		Engine.Frame();
	}

	static void Main(string[] args) {
		Screen.width = 1080;
		Screen.height = 1920;
		Launch(args.Length > 0 ? args[0] : "playerprefs.txt");
		Engine.Frame();
		Show();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			string said = Do(line);
			if (said != null) Console.WriteLine(said);
			if (!Engine.quit) Show();
		}
	}

	static void Show() { Console.WriteLine("screen: " + string.Join(" | ", Shown()).Replace("\n", " ")); }
}
