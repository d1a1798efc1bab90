// The host's part: runs the game from the first scene and takes commands, one a line, from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		bool loaded = false;
		// Set on every scene load, including loads a command causes, so the loop knows to run one
		// more frame; it is cleared after each command.
		Engine.SceneLoaded += name => { Console.WriteLine("scene " + name); loaded = true; };
		Engine.Start();
		// Start builds scene 0 and calls Awake, but Start methods only run inside a frame, so this
		// frame readies the first scene before any command is read.
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			try
			{
				if (!Command(words))
					break;
				// A new scene shows after its first frame, as a player would see it.
				if (loaded && !Engine.quit)
					Engine.Frame();
				loaded = false;
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + line);
			}
		}
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same whatever the system locale.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static bool Command(string[] words)
	{
		switch (words[0])
		{
			case "click":
				Engine.Click(Number(words[1]), Number(words[2]));
				Engine.Frame();
				break;
			case "touch":
				foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
				{
					// Touch positions count from the bottom left, so y is flipped: "touch 100 700"
					// gives (100, 68). Each phase gets its own frame, and each frame empties the
					// touches again.
					Input.touches = new[] { new Touch { position = new Vector2(Number(words[1]), Screen.height - Number(words[2])), phase = phase } };
					Engine.Frame();
				}
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
				break;
			case "key":
				// A key lasts one frame, since Frame clears the keys.
				Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
				Engine.Frame();
				break;
			case "axis":
				Input.axes[words[1]] = Number(words[2]);
				break;
			case "wait":
				// Counts whole frames of 1/60 s: "wait 2" runs 120 frames and "wait 0.01" rounds
				// to 1. It stops early if a script quits.
				for (int i = (int)Math.Round(Number(words[1]) / Engine.FrameTime); i > 0 && !Engine.quit; i--)
					Engine.Frame();
				break;
			case "pref":
				// A whole number is stored as an int. Anything else is stored as the rest of the
				// words joined by spaces, so "pref title Big Race" stores "Big Race".
				if (int.TryParse(words[2], out var number))
					PlayerPrefs.SetInt(words[1], number);
				else
					PlayerPrefs.SetString(words[1], string.Join(" ", words.Skip(2)));
				break;
			case "prefs":
				foreach (var pref in PlayerPrefs.values)
					Console.WriteLine(pref.Key + " = " + pref.Value);
				break;
			case "screen":
				Show();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("? " + string.Join(" ", words));
				break;
		}
		return true;
	}

	static void Show()
	{
		Console.WriteLine("scene " + Engine.SceneName(Application.loadedLevel));
		foreach (var shown in Engine.shown)
			Console.WriteLine("  " + shown);
		foreach (var gui in Engine.Live<GUITexture>())
			Console.WriteLine("  guitexture " + gui.name + " " + gui.screenRect + " " + gui.texture.name);
		foreach (var text in Engine.Live<GUIText>().Where(t => t.text != string.Empty))
			Console.WriteLine("  text " + text.name + ": " + text.text);
		foreach (var text in Engine.Live<TextMesh>().Where(t => t.text != string.Empty))
			Console.WriteLine("  text " + text.name + ": " + text.text);
		var playing = Engine.Live<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name);
		Console.WriteLine("  playing: " + string.Join(", ", playing) + (AudioListener.pause ? " (paused)" : ""));
	}
}
