/*
 * Drives Level0 into the drag race through the Game helpers and checks the countdown, shift
 * grading, finish results, pause and the waypoint cars. Each test starts with DragRace, which
 * begins a fresh run and presses through to the Racing scene. Results are read from GUIText
 * contents, the HUD texture's name, PlayerPrefs and private script fields fetched by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DragRaceTests
{
	/// <summary>
	/// The HUD texture's name tells the shift phase, from gear_hud0 up to gear_hud3.
	/// </summary>
	static GUITexture Hud { get { return Engine.Live<GUITexture>().First(t => t.name == "gear_hud"); } }
	static MyCar_M2 Player { get { return Game.Find<MyCar_M2>(); } }
	/// <summary>
	/// Both result texts joined, so an empty string means no grade is showing.
	/// </summary>
	static string Grade { get { return Game.Text("gear_resultText") + Game.Text("gear_resultText2"); } }

	/// <summary>Level0 at the stage that sends its race to the drag race; the start button is pressed.</summary>
	static void DragRace(int stage = 4)
	{
		// The stage goes into PlayerPrefs under 1_Stage; a win at the default 4 is expected to
		// store 5.
		Game.Race("Level0", "1_Stage", stage);
		Assert.Equal("Racing", Game.Scene);
	}

	/// <summary>
	/// Game.Click also runs two frames, so the shift is handled before the next line.
	/// </summary>
	static void ShiftGear() { Game.Click(800, 650); }

	[Fact]
	public void TheDragRaceCountsDownThenShiftsWellToAWin()
	{
		DragRace();
		Assert.Equal("3", Engine.Live<TextMesh>().First().text);
		Assert.False(MyCar_M2.Go_M2);
		Game.Until(() => MyCar_M2.Go_M2);
		Assert.True(AI_Car_M2.startRace);
		Game.Wait(1);
		Assert.NotEqual(string.Empty, Game.Text("timer"));
		Assert.True(Player.rigidbody.velocity.z > 0 && Game.Car("EnemyCar").rigidbody.velocity.z > 0);
		// Shifts each time the HUD reaches gear_hud3, the phase graded Perfect below, until the
		// race ends.
		Game.Until(() =>
		{
			if (Hud.texture.name == "gear_hud3")
				ShiftGear();
			return MyCar_M2.gameFinished_M2;
		});
		Assert.Equal("You Win", Game.Text("win_Lose"));
		Assert.Equal(1, PlayerPrefs.GetInt("Game_Result"));
		Assert.Equal(5, PlayerPrefs.GetInt("1_Stage"));
		Game.Until(() => Game.Scene == "Game Finished_Staright");
	}

	[Theory]
	[InlineData("gear_hud0", 0, "Very Early Shift", -300)]
	[InlineData("gear_hud1", 0, "Early Shift", -100)]
	[InlineData("gear_hud2", 0, "Early Shift", -40)]
	[InlineData("gear_hud3", 0, "Perfect Shift", 20)]
	[InlineData("gear_hud3", 20, "Good Shift", 15)]
	[InlineData("gear_hud3", 29, "Late Shift", -10)]
	public void EachShiftIsGradedAndChangesTheTorque(string phase, int frames, string grade, float change)
	{
		DragRace();
		Game.Until(() => MyCar_M2.Go_M2 && Hud.texture.name == phase);
		for (int i = 0; i < frames; i++)
			Engine.Frame();
		float torque = (float)Game.Field(Player, "EngineTorque");
		ShiftGear();
		Assert.Equal(grade, Grade);
		// Exact float equality: the torque must change by exactly the row's amount.
		Assert.Equal(torque + change, (float)Game.Field(Player, "EngineTorque"));
		Assert.True(Game.Shows("2"));
		Game.Wait(1);
		// After a second the grade text has been cleared.
		Assert.Equal(string.Empty, Grade);
	}

	[Fact]
	public void ATieLosesAndAWinAdvancesOnlyAtTheLevelsStage()
	{
		// Stage 5 is already the stored stage, so the win below leaves 1_Stage at 5.
		DragRace(5);
		Assert.False(AI_Car_M2.advance_Next);
		MyCar_M2.myFinishTime_M2 = 10;
		AI_Car_M2.opponentFinishTime_M2 = 11;
		Player.SendMessage("Result");
		Assert.Equal("You Win", Game.Text("win_Lose"));
		Assert.Equal(5, PlayerPrefs.GetInt("1_Stage"));
		// Equal times of 10 and 10 count as a loss, setting Game_Result to 0.
		AI_Car_M2.opponentFinishTime_M2 = 10;
		Player.SendMessage("Result");
		Assert.Equal("You Lose", Game.Text("win_Lose"));
		Assert.Equal(0, PlayerPrefs.GetInt("Game_Result"));
	}

	[Theory]
	[InlineData("PlayerCar", "You Win")]
	[InlineData("EnemyCar", "You Lose")]
	public void TheFinishLineTimesWhoeverCrossesFirst(string first, string result)
	{
		DragRace();
		Game.Until(() => MyCar_M2.Go_M2);
		var leader = Game.Car(first);
		// Moving the chosen car to z = 395 makes it cross first; the test waits for FreezeAll on
		// it as the sign it crossed.
		leader.rigidbody.position = new Vector3(leader.transform.position.x, 0, 395);
		Game.Until(() => leader.rigidbody.constraints == RigidbodyConstraints.FreezeAll);
		Game.Until(() => Game.Text("win_Lose") != string.Empty);
		Assert.Equal(result, Game.Text("win_Lose"));
		Assert.Contains(Engine.Live<GUITexture>(), t => t.name == "finish");
		Game.Until(() => Game.Scene == "Game Finished_Staright");
	}

	[Fact]
	public void PauseFreezesTimeAndSoundUntilResume()
	{
		DragRace();
		Game.Until(() => MyCar_M2.Go_M2);
		// (50, 650) hits the pause button and (500, 380) resume; while paused, a second of frames
		// must leave the player where it was.
		Game.Click(50, 650);
		Assert.True(Pause_Controller.isPause && AudioListener.pause);
		Assert.Equal(0, Time.timeScale);
		var held = Player.transform.position;
		Game.Wait(1);
		Assert.Equal(held, Player.transform.position);
		Game.Click(500, 380);
		Assert.False(Pause_Controller.isPause || AudioListener.pause);
		Assert.Equal(1, Time.timeScale);
		Game.Wait(0.5f);
		Assert.NotEqual(held, Player.transform.position);
	}

	[Fact]
	public void WaypointCarsMoveOnAtEachWaypointAndPushThePlayer()
	{
		DragRace();
		// Field names line up by index with the scripts below.
		var fields = new[] { "activeWayPoint", "activeWayPoint0", "activeWayPoint1", "activeWayPoint2", "activeWayPoint3" };
		var scripts = new MonoBehaviour[] { Game.Find<AI_Car_M2>(), Game.Find<AI_0Script>(), Game.Find<AI_1Script>(), Game.Find<AI_2Script>(), Game.Find<AI_3Script>() };
		Game.Wait(1);
		Assert.All(scripts, s => Assert.Equal(0, s.transform.position.z));
		var seen = new Dictionary<int, string>();
		Game.Until(() =>
		{
			for (int i = 0; i < scripts.Length; i++)
				if (scripts[i].transform.position.z > 150 && scripts[i].transform.position.z < 190)
					seen[i] = ((Component)Game.Field(scripts[i], fields[i])).name;
			return seen.Count == scripts.Length;
		});
		Assert.All(seen.Values, name => Assert.EndsWith("_200", name));

		var pusher = scripts[1].rigidbody;
		// A waypoint car placed 1.5 to the left of and 2 ahead of the player must leave the player
		// at an x speed of exactly 8 after one frame.
		pusher.position = Player.transform.position + new Vector3(-1.5f, 0, 2);
		Engine.Frame();
		Assert.Equal(8, Player.rigidbody.velocity.x);

		// Skip(1) leaves out AI_Car_M2, so only the four waypoint cars get stopCar.
		var waypointCars = scripts.Skip(1).ToList();
		foreach (var script in waypointCars)
			script.SendMessage("stopCar");
		var stopped = waypointCars.Select(s => s.transform.position).ToList();
		Game.Wait(1);
		Assert.Equal(stopped, waypointCars.Select(s => s.transform.position));
	}
}
