/*
 * Checks the menu scenes and the persistent sound object from a fresh start. Messages sent to
 * MyUnitySingleton start and stop clips, and buttons load scenes by click or by touch. The
 * car-required and exit dialogs block other input until they are cancelled or confirmed. Results
 * are read from player preferences, the scene name and the live GUI textures.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Looks the sound singleton up again on each use instead of keeping a reference.
	/// </summary>
	MyUnitySingleton Sound { get { return Game.Find<MyUnitySingleton>(); } }

	[Fact]
	public void SoundsPlayOnTheirMessages()
	{
		// Four of the messages start their clips at once. The start clip only plays after the
		// 1.3-second wait.
		Game.Begin();
		Assert.True(Game.Playing("background_music"));
		foreach (var message in new[] { "PlayButton_Sound", "PlayRace_Sound", "PlayGear_Sound", "PlayCar_Sound", "PlayStart_Sound" })
			Sound.SendMessage(message);
		Assert.True(Game.Playing("button") && Game.Playing("race_button") && Game.Playing("gear_shift") && Game.Playing("car_engine"));
		Assert.False(Game.Playing("start"));
		Game.Wait(1.3f);
		Assert.True(Game.Playing("start"));
		// StopCar_Sound silences the engine clip, and Pause_Sound and Resume_Sound flip the global
		// AudioListener.pause.
		Sound.SendMessage("StopCar_Sound");
		Sound.SendMessage("Pause_Sound");
		Assert.False(Game.Playing("car_engine"));
		Assert.True(AudioListener.pause);
		Sound.SendMessage("Resume_Sound");
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void OneSingletonLivesOnAndMusicStaysOffWhenBackSoundIsOne()
	{
		Game.Begin();
		// Going to Credits and back to Levels must leave exactly one MyUnitySingleton alive with
		// the music still playing. A fresh start with BackSound 1 keeps the music off.
		Game.Click(800, 650);
		Game.Click(20, 700);
		Assert.Equal("Levels", Game.Scene);
		Assert.Single(Engine.Live<MyUnitySingleton>());
		Assert.True(Game.Playing("background_music"));

		Game.Begin("BackSound", 1);
		Assert.False(Game.Playing("background_music"));
	}

	[Fact]
	public void MenuButtonsLoadTheirScenesByClickAndTouch()
	{
		// Each button gets a new start, because every successful press leaves the Levels scene.
		Game.Begin();
		Game.Click(150, 650);
		Assert.Equal("MyCars", Game.Scene);
		Game.Begin();
		Game.Click(500, 650);
		Assert.Equal("Settings", Game.Scene);
		Game.Begin();
		Game.Touch(800, 650);
		Assert.Equal("Credits", Game.Scene);
		// The garage's Back button lies under the same finger: the tap acts only once.
		Game.Begin();
		Game.Touch(150, 680);
		Assert.Equal("MyCars", Game.Scene);
	}

	[Fact]
	public void TouchesAreIgnoredWhileTheCarRequiredMessageIsUp()
	{
		// Racing Level2 with the default car shows FERRARI,CAR REQUIRED. While that message is up,
		// touches on the garage and Level3 buttons change neither the scene nor Btn_Name. After
		// Cancel at (300, 400), the same touch selects Level3.
		Game.Begin("Btn_Name", "Level2");
		Game.Click(450, 320);
		Assert.True(Game.Shows("FERRARI,CAR REQUIRED"));
		Game.Touch(150, 650);
		Game.Touch(450, 150);
		Assert.Equal("Levels", Game.Scene);
		Assert.Equal("Level2", PlayerPrefs.GetString("Btn_Name"));
		Game.Click(300, 400);
		Assert.False(Game.Shows("Cancel"));
		Game.Touch(450, 150);
		Assert.Equal("Level3", PlayerPrefs.GetString("Btn_Name"));
	}

	[Fact]
	public void SettingsFlipOncePerClickAndBackLoadsLevels()
	{
		Game.Begin();
		Game.Click(500, 650);
		// Each click flips BackSound exactly once, from 0 to 1 and back to 0, and the music
		// follows it. The FxSound button flips the same way.
		Game.Click(300, 280);
		Assert.Equal(1, PlayerPrefs.GetInt("BackSound"));
		Assert.False(Game.Playing("background_music"));
		Game.Click(300, 280);
		Assert.Equal(0, PlayerPrefs.GetInt("BackSound"));
		Assert.True(Game.Playing("background_music"));
		Game.Click(300, 480);
		Assert.Equal(1, PlayerPrefs.GetInt("FxSound"));
		Game.Click(20, 700);
		Assert.Equal("Levels", Game.Scene);
	}

	[Fact]
	public void CreditsBackClicksOnlyWithEffectsOn()
	{
		// With FxSound set to 1, the Credits Back press plays no button clip; with FxSound left
		// unset, it does.
		Game.Begin("FxSound", 1);
		Game.Click(800, 650);
		Game.Click(20, 700);
		Assert.Equal("Levels", Game.Scene);
		Assert.False(Game.Playing("button"));
		Game.Begin();
		Game.Click(800, 650);
		Game.Click(20, 700);
		Assert.True(Game.Playing("button"));
	}

	[Fact]
	public void ALevelButtonStoresItsNameAndShowsItsSecondTexture()
	{
		// Btn_Name starts as Level0. Clicking Level3 stores its name and swaps that button to its
		// _down texture, while Level0 keeps _up.
		Game.Begin();
		Assert.Equal("Level0", PlayerPrefs.GetString("Btn_Name"));
		Game.Click(450, 150);
		Assert.Equal("Level3", PlayerPrefs.GetString("Btn_Name"));
		var textures = Engine.Live<GUITexture>().ToDictionary(t => t.name, t => t.texture.name);
		Assert.Equal("Level3_down", textures["Level3"]);
		Assert.Equal("Level0_up", textures["Level0"]);
	}

	[Fact]
	public void RaceLoadsTheChosenLevelWithItsCar()
	{
		Game.Begin();
		Game.Click(450, 320);
		Assert.Equal("Level_1", Game.Scene);
	}

	[Theory]
	[InlineData("Level2", 0, 0, 0, null)]
	[InlineData("Level2", 1, 0, 0, null)]
	[InlineData("Level2", 1, 1, 0, "Racing_Level3")]
	[InlineData("Level2", 1, 1, 14, "Racing")]
	[InlineData("FreeLevel", 3, 0, 0, "FreeRace")]
	public void RaceChecksCarUnlockAndStage(string level, int car, int unlocked, int stage, string scene)
	{
		// For Level2, car 0 stays in Levels with FERRARI,CAR REQUIRED, and so does car 1 while
		// 2nd_Car is 0. With car 1 unlocked, 1_Stage 0 loads Racing_Level3 and 14 loads Racing.
		// FreeLevel loads FreeRace with car 3 even when 2nd_Car is 0. A null scene means Levels
		// plus the message.
		Game.Begin("Btn_Name", level, "CurrentCar", car, "2nd_Car", unlocked, "1_Stage", stage);
		Game.Click(450, 320);
		Assert.Equal(scene ?? "Levels", Game.Scene);
		Assert.Equal(scene == null, Game.Shows("FERRARI,CAR REQUIRED"));
	}

	[Fact]
	public void CarRequiredDialogCancelsOrGoesToTheGarageAndIconsFollowTheLevelKeys()
	{
		// Setting the Level2 pref to 1 shows Unlocked2 in place of Locked2, while Locked1 stays.
		// Level3 then asks for MERCEDES; Cancel at (300, 400) closes the dialog, and (600, 400)
		// opens MyCars.
		Game.Begin("Btn_Name", "Level3", "Level2", 1);
		var shown = Engine.Live<GUITexture>().Select(t => t.name).ToList();
		Assert.Contains("Locked1", shown);
		Assert.Contains("Unlocked2", shown);
		Assert.DoesNotContain("Locked2", shown);
		Game.Click(450, 320);
		Assert.True(Game.Shows("MERCEDES,CAR REQUIRED"));
		Game.Click(300, 400);
		Assert.False(Game.Shows("MERCEDES,CAR REQUIRED"));
		Game.Click(450, 320);
		Game.Click(600, 400);
		Assert.Equal("MyCars", Game.Scene);
	}

	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		Game.Begin();
		// Escape goes through the input stub and needs one frame to raise the exit dialog. While
		// the dialog is up, the race and garage presses are ignored. Cancel leaves Engine.quit
		// false, and a second Escape followed by (600, 400) sets it.
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame();
		Assert.True(Game.Shows("Do you want to exit"));
		Game.Touch(450, 320);
		Game.Click(450, 320);
		Game.Touch(150, 650);
		Assert.Equal("Levels", Game.Scene);
		Game.Click(300, 400);
		Assert.False(Game.Shows("Do you want to exit"));
		Assert.False(Engine.quit);
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame();
		Game.Click(600, 400);
		Assert.True(Engine.quit);
	}
}
