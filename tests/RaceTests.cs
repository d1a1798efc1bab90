/*
 * Runs races through Game.Race and checks results, stage progress and finish times in level and
 * free races. It also checks opponent torque and paint for each level and stage, player gears and
 * steering, the chase camera and the wheel meshes. To force a finish order, cars are moved
 * directly to set distances before z 300.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// The z the finish tests measure from: the leader is placed 4 units short of it.
	/// </summary>
	const float FinishZ = 300;

	/// <summary>
	/// Moves the rigidbody rather than only the transform. The car keeps its x, while the height is
	/// set to 0 and z to the given value.
	/// </summary>
	static void Place(GameObject car, float z)
	{
		car.rigidbody.position = new Vector3(car.transform.position.x, 0, z);
	}

	[Fact]
	public void ALevelRaceRunsToItsResult()
	{
		// Winning a level race at 1_Stage 2 sets Game_Result to 1 and raises the stage to 3 by the
		// time Game Finished loads.
		Game.Race("Level0", "1_Stage", 2);
		Assert.Equal("Level_1", Game.Scene);
		Assert.True(MyCar.Go);
		Game.Until(() => Game.Text("win_Lose") != string.Empty);
		Assert.Equal("You Win", Game.Text("win_Lose"));
		Game.Until(() => Game.Scene == "Game Finished");
		Assert.Equal(1, PlayerPrefs.GetInt("Game_Result"));
		Assert.Equal(3, PlayerPrefs.GetInt("1_Stage"));
	}

	[Fact]
	public void AFreeRaceRunsToItsResultWithoutAStageChange()
	{
		// A free race also records Game_Result 1 but leaves 1_Stage at 2.
		Game.Race("FreeLevel", "1_Stage", 2);
		Assert.Equal("FreeRace", Game.Scene);
		Assert.True(MyCarF.Go);
		Game.Until(() => Game.Scene == "Game Finished");
		Assert.Equal(1, PlayerPrefs.GetInt("Game_Result"));
		Assert.Equal(2, PlayerPrefs.GetInt("1_Stage"));
	}

	[Theory]
	[InlineData("Level0", "PlayerCar", false, "You Win")]
	[InlineData("Level0", "PlayerCar", true, "You Win")]
	[InlineData("Level0", "EnemyCar", true, "You Lose")]
	[InlineData("Level0", "EnemyCar", false, "You Lose")]
	[InlineData("FreeLevel", "PlayerCar", false, "You Win")]
	[InlineData("FreeLevel", "PlayerCar", true, "You Win")]
	[InlineData("FreeLevel", "EnemyCar", true, "You Lose")]
	[InlineData("FreeLevel", "EnemyCar", false, "You Lose")]
	public void FinishOrders(string level, string first, bool close, string result)
	{
		Game.Race(level);
		Game.Wait(1);
		// The leader starts at z 296, and the other car at 285 when close or at 50 otherwise. A
		// close second car is kinematic too, and the camera distance ends at 5 instead of 6.4.
		// When the enemy wins a close race, the player's time must equal the opponent's time plus
		// MyCar.coveredDistance divided by 20, to three decimals.
		GameObject leader = Game.Car(first), other = Game.Car(first == "PlayerCar" ? "EnemyCar" : "PlayerCar");
		Place(leader, FinishZ - 4);
		Place(other, close ? FinishZ - 15 : 50);
		Game.Until(() => leader.rigidbody.isKinematic || Game.Text("timer") == string.Empty);
		Assert.Equal(close, other.rigidbody.isKinematic);
		Assert.Equal(close ? 5f : 6.4f, Game.Find<CarCamera>().distance);
		if (close && first == "EnemyCar")
		{
			float opponent = level == "Level0" ? AI_Car.opponentFinishTime : AI_CarF.opponentFinishTime;
			float mine = level == "Level0" ? MyCar.myFinishTime : MyCarF.myFinishTime;
			Assert.Equal(opponent + MyCar.coveredDistance / 20, mine, 3);
		}
		Game.Until(() => Game.Text("win_Lose") != string.Empty);
		Assert.Equal(result, Game.Text("win_Lose"));
		Game.Until(() => Game.Scene == "Game Finished");
	}

	[Theory]
	[InlineData("Level0", 2, 1480f, "paint2")]
	[InlineData("Level1", 8, 2025f, "paint3")]
	[InlineData("Level1", 3, 0f, "paint4")]
	[InlineData("Level5", 26, 2455f, "factory_paint")]
	public void OpponentPowerAndPaintFollowLevelAndStage(string level, int stage, float torque, string paint)
	{
		// The car index is one less than the level's position, floored at 0: Level0 and Level1
		// give 0, and Level5 gives 4. For Level1, stage 8 gives torque 2025 and paint3, while
		// stage 3 gives 0 and paint4.
		var cars = new[] { "Level0", "Level1", "Level2", "Level3", "Level4", "Level5" };
		int car = System.Math.Max(0, System.Array.IndexOf(cars, level) - 1);
		Game.Race(level, "1_Stage", stage, "CurrentCar", car, "5th_Car", 1);
		var opponent = Game.Find<AI_Car>();
		Assert.Equal(torque, (float)Game.Field(opponent, "EngineTorque"));
		Assert.Equal(paint, Game.Paint(opponent.gameObject));
	}

	[Fact]
	public void PlayerCarDrivesThroughItsGearsAndSteersWithTheAxis()
	{
		Game.Race("Level0");
		var car = Game.Find<PlayerCar>();
		// An axis of -0.5 must turn the left front wheel to -6 while only the front wheels drive.
		// Once the axis is 0, an x tilt of 0.05 turns the right front wheel to about +6.
		Input.axes["Horizontal"] = -0.5f;
		Game.Wait(5);
		Assert.True(car.rigidbody.velocity.z > 10);
		Assert.True(car.CurrentGear > 0);
		Assert.Equal(-6f, car.FrontWheel_left.steerAngle);
		Assert.True(car.FrontWheel_left.motorTorque > 0 && car.RearWheel_left.motorTorque == 0);
		Input.axes["Horizontal"] = 0;
		Input.acceleration = new Vector3(0.05f, 0, 0);
		Game.Wait(2);
		Assert.Equal(6f, car.FrontWheel_right.steerAngle, 0);
	}

	[Theory]
	[InlineData(0, 20f, 1)]
	[InlineData(4, 30f, 2)]
	public void PlayerCarShiftsUpAndDown(int gear, float speed, int expected)
	{
		Game.Race("Level0");
		var car = Game.Find<PlayerCar>();
		// One frame decides the shift: gear 0 at speed 20 moves up to 1, and gear 4 at speed 30
		// drops to 2.
		car.CurrentGear = gear;
		car.rigidbody.velocity = new Vector3(0, 0, speed);
		Engine.Frame();
		Assert.Equal(expected, car.CurrentGear);
	}

	[Theory]
	[InlineData(0, "PlayerCar", 6.4f)]
	[InlineData(1, "EnemyCar", 8.2f)]
	public void TheChaseCameraFollowsTheCarChosenByCarNumber(int number, string tag, float distance)
	{
		// CarNumber 0 follows PlayerCar at distance 6.4, and 1 follows EnemyCar at 8.2. After
		// three seconds the camera sits that far behind the car on z, level with it on x, with a
		// wider field of view.
		Game.Race("Level0", "CarNumber", number);
		var camera = Game.Find<CarCamera>();
		float fieldOfView = camera.camera.fieldOfView;
		Game.Wait(3);
		var car = Game.Car(tag).transform.position;
		Assert.Equal(distance, camera.distance);
		Assert.Equal(car.x, camera.transform.position.x, 1);
		Assert.Equal(car.z - distance, camera.transform.position.z, 0);
		Assert.True(camera.camera.fieldOfView > fieldOfView);
	}

	[Fact]
	public void WheelMeshesSitOnTheGroundAndTurnWithTheirWheels()
	{
		Game.Race("Level0");
		// One frame places the wheel mesh at height 0.4, and half a second of driving changes its
		// rotation.
		var wheel = Engine.Live<AI_CarWheel>().First();
		Engine.Frame();
		Assert.Equal(0.4f, wheel.transform.position.y, 3);
		var before = wheel.transform.rotation;
		Game.Wait(0.5f);
		Assert.NotEqual(before.x, wheel.transform.rotation.x);
	}
}
