/*
 * Drives the garage screen: each test starts fresh with chosen player preferences and reaches
 * MyCars. It then clicks or touches screen points to check car browsing, the unlock and buy flow,
 * and the Select, Customize and Back buttons. Results are read from preferences, the scene name
 * and what is on screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GarageTests
{
	/// <summary>
	/// Preferences go in as alternating key and value arguments. Every test here passes through
	/// this helper, so all of them fail here first if the click at (150, 650) stops leading to
	/// MyCars.
	/// </summary>
	static void Garage(params object[] prefs)
	{
		Game.Begin(prefs);
		Game.Click(150, 650);
		Assert.Equal("MyCars", Game.Scene);
	}

	/// <summary>
	/// Checks for a live GUITexture with the given name, so it tests whether a button is present.
	/// </summary>
	static bool Showing(string button) { return Engine.Live<GUITexture>().Any(t => t.name == button); }

	[Fact]
	public void AnArrowDrivesTheCarIntoTheNextTriggerAndTheStopTriggerFreezesIt()
	{
		Garage("Car2_Color", 3, "CurrentCar", 1);
		var car = Game.Find<Garage_Car>();
		Assert.Equal("paint2", Game.Paint(car.gameObject));
		// After three seconds the car must have reached the stop trigger, which makes its
		// rigidbody kinematic. The further one-second wait proves the car no longer moves.
		Game.Wait(3);
		Assert.True(car.rigidbody.isKinematic);
		var stopped = car.transform.position;
		Game.Wait(1);
		Assert.Equal(stopped, car.transform.position);

		// The click at x 950 moves from car 1 to car 2. The label shows MERCEDES only after one
		// more frame, and a new Garage_Car instance replaces the old one.
		Game.Click(950, 500);
		Game.Until(() => PlayerPrefs.GetInt("CurrentCar") == 2);
		Engine.Frame();
		Assert.True(Game.Shows("MERCEDES"));
		Assert.NotEqual(car, Game.Find<Garage_Car>());
	}

	[Theory]
	[InlineData(4, 950, 0)]
	[InlineData(0, 50, 4)]
	public void BrowsingWrapsAround(int from, float arrow, int to)
	{
		// At x 950, car 4 wraps to 0; at x 50, car 0 wraps to 4. As in the first test, a
		// three-second wait comes before the arrow click.
		Garage("CurrentCar", from);
		Game.Wait(3);
		Game.Click(arrow, 500);
		Game.Until(() => PlayerPrefs.GetInt("CurrentCar") == to);
	}

	[Fact]
	public void UnlockNeedsCashAndBuyDeductsThePrice()
	{
		// With 2999 cash against an 8500 price, the unlock click only raises Not Enough Cash,
		// which the click at (400, 420) dismisses. Select stays hidden while the car is locked.
		Garage("CurrentCar", 1, "Amount", 2999);
		Assert.True(Game.Shows("CASH REQUIRED") && Game.Shows("8500"));
		Assert.False(Showing("Select"));
		Game.Click(600, 700);
		Assert.True(Game.Shows("Not Enough Cash"));
		Game.Click(400, 420);
		Assert.False(Game.Shows("Not Enough Cash"));

		// With 10000 cash, the confirm at (600, 420) buys the car: 10000 minus 8500 leaves 1500.
		// 2nd_Car becomes 1, and Unlock gives way to Select and Customize.
		Garage("CurrentCar", 1, "Amount", 10000);
		Game.Click(600, 700);
		Assert.True(Game.Shows("Are You Sure You Want To By This Item"));
		Game.Click(600, 420);
		Assert.Equal(1500, PlayerPrefs.GetInt("Amount"));
		Assert.Equal(1, PlayerPrefs.GetInt("2nd_Car"));
		Assert.False(Game.Shows("CASH REQUIRED"));
		Assert.True(Showing("Select") && Showing("Customize"));
		Assert.False(Showing("Unlock"));
	}

	[Fact]
	public void SelectCustomizeAndBack()
	{
		// Car 2 is unlocked through 3rd_Car and car 1 is selected. The garage is rebuilt before
		// each button so every check starts from the same state.
		Garage("CurrentCar", 2, "3rd_Car", 1, "Selected_Car", 1);
		Game.Click(750, 700);
		Assert.Equal("Upgrade", Game.Scene);

		Garage("CurrentCar", 2, "3rd_Car", 1, "Selected_Car", 1);
		Game.Click(50, 700);
		Assert.Equal("Levels", Game.Scene);
		// Back resets CurrentCar to the selected car 1, while Select instead stores car 2 as
		// Selected_Car.
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentCar"));

		Garage("CurrentCar", 2, "3rd_Car", 1, "Selected_Car", 1);
		Game.Click(600, 700);
		Assert.Equal("Levels", Game.Scene);
		Assert.Equal(2, PlayerPrefs.GetInt("Selected_Car"));

		// A tap acts once, on release: the Settings button under the finger in Levels stays still.
		Garage("CurrentCar", 2, "3rd_Car", 1, "Selected_Car", 1);
		Game.Touch(580, 680);
		Assert.Equal("Levels", Game.Scene);
	}
}
