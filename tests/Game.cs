using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes as a player would, from the first scene.</summary>
static class Game
{
	/// <summary>A new run with these PlayerPrefs (name, value pairs), on its first frame of Levels.</summary>
	public static void Begin(params object[] prefs)
	{
		Scenes.Register();
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		for (int i = 0; i < prefs.Length; i += 2)
			if (prefs[i + 1] is int number)
				PlayerPrefs.SetInt((string)prefs[i], number);
			else
				PlayerPrefs.SetString((string)prefs[i], (string)prefs[i + 1]);
		Engine.Start();
		Engine.Frame();
	}

	public static string Scene { get { return Engine.SceneName(Application.loadedLevel); } }

	/// <summary>A click, then one more frame so that a scene it loads has started.</summary>
	public static void Click(float x, float y)
	{
		Engine.Click(x, y);
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>A tap: the touch begins, ends on the next frame, and one more frame follows.</summary>
	public static void Touch(float x, float y)
	{
		foreach (var phase in new[] { TouchPhase.Began, TouchPhase.Ended })
		{
			Input.touches = new[] { new Touch { position = new Vector2(x, Screen.height - y), phase = phase } };
			Engine.Frame();
		}
		Engine.Frame();
	}

	public static void Wait(float seconds)
	{
		for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--)
			Engine.Frame();
	}

	/// <summary>Waits until the condition holds, for a minute at most.</summary>
	public static void Until(Func<bool> condition)
	{
		for (int i = 0; i < 3600 && !condition(); i++)
			Engine.Frame();
		Assert.True(condition());
	}

	public static bool Shows(string text) { return Engine.shown.Any(r => r.text == text); }
	public static bool Playing(string clip) { return Engine.Live<AudioSource>().Any(s => s.isPlaying && s.clip.name == clip); }
	public static string Text(string name) { return Engine.Live<GUIText>().First(t => t.name == name).text; }
	public static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	public static GameObject Car(string tag) { return Engine.Live<Rigidbody>().First(b => b.gameObject.CompareTag(tag)).gameObject; }
	public static string Paint(GameObject car) { return car.transform.FindChild("body_exterior").renderer.material.name; }

	/// <summary>A script's private field, for rules that show nowhere else.</summary>
	public static object Field(object script, string name)
	{
		for (var t = script.GetType(); t != null; t = t.BaseType)
		{
			var field = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
			if (field != null)
				return field.GetValue(script);
		}
		throw new ArgumentException(name);
	}

	/// <summary>Picks a level and presses Race; then presses the race's start button.</summary>
	public static void Race(string level, params object[] prefs)
	{
		Begin(new object[] { "Btn_Name", level }.Concat(prefs).ToArray());
		Click(450, 320);
		Click(900, 600);
	}
}
