// The host's part: builds each scene the scripts load, in build order, with inspector values set as a
// designer would. Art, sound and materials are blank placeholders with a name and a size.
using System;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Z of the finish line in the level races and in the drag race; the ground reaches well past
	/// both.
	/// </summary>
	const float FinishZ = 300, DragFinishZ = 400;

	public static void Register()
	{
		// Registering twice would add every scene again, so a second call does nothing. The order
		// below is the build order, so Levels is scene 0, the one Engine.Start loads.
		if (Engine.SceneCount > 0)
			return;
		Engine.AddScene("Levels", Levels);
		Engine.AddScene("MyCars", MyCars);
		Engine.AddScene("Settings", () => Settings(Add<Settings>(Obj("Settings"))));
		Engine.AddScene("Credits", () => Add<Credits>(Obj("Credits")).skin = Skin("back_Skin"));
		Engine.AddScene("Level_1", () => Race<MyCar, AI_Car, Enter_Zone, FinishLine>());
		// Racing_Level2 to Racing_Level6 take build indices 5 to 9, right after Level_1.
		for (int n = 2; n <= 6; n++)
			Engine.AddScene("Racing_Level" + n, () => Race<MyCar, AI_Car, Enter_Zone, FinishLine>());
		Engine.AddScene("FreeRace", () => Race<MyCarF, AI_CarF, Enter_ZoneF, FinishLineF>());
		Engine.AddScene("Racing", Racing);
		// These scenes build nothing, but they must exist: loading by name looks up the index, and
		// a name that is not in the build gives -1, which LoadLevel rejects with an
		// ArgumentException.
		foreach (var empty in new[] { "Upgrade", "Game Finished", "Game Finished_Staright" })
			Engine.AddScene(empty, () => { });
	}

	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
	{
		var go = new GameObject(name);
		// With no parent the object sits at the root, so its local position is also its world
		// position.
		go.transform.parent = parent?.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}
	/// <summary>An inspector field by name, where the script has it.</summary>
	static void Set(Component script, string field, object value)
	{
		// GetField finds public fields only. A field the script lacks is skipped without error, so
		// one helper serves scripts with different field sets.
		script.GetType().GetField(field)?.SetValue(script, value);
	}
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	static Texture2D Tex(string name, int width = 64, int height = 64) { return new Texture2D(width, height) { name = name }; }
	static GUISkin Skin(string name) { return new GUISkin { name = name }; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static Material[] Paints(int count)
	{
		var list = new Material[count];
		for (int i = 0; i < count; i++)
			list[i] = new Material { name = "paint" + i };
		return list;
	}

	/// <summary>
	/// An inactive texture is left out of Live, so a click never hits it and the screen command
	/// does not list it until a script activates it.
	/// </summary>
	static GUITexture Gui(string name, float x, float y, float w, float h, Texture texture, bool active = true)
	{
		var go = Obj(name);
		var gui = Add<GUITexture>(go);
		gui.screenRect = new Rect(x, y, w, h);
		gui.texture = texture;
		go.SetActive(active);
		return gui;
	}
	/// <summary>A GUITexture button with its script, which shows its first texture and goes by its name.</summary>
	static T Button<T>(string name, float x, float y, float w, float h, bool active = true) where T : Component
	{
		// Index 0 is the up texture, which the button shows first, and index 1 is the down
		// texture.
		var textures = new[] { Tex(name + "_up"), Tex(name + "_down") };
		var gui = Gui(name, x, y, w, h, textures[0], active);
		var button = Add<T>(gui.gameObject);
		Set(button, "btn_GUITexture", gui);
		Set(button, "btn_Textures", textures);
		Set(button, "btn_Name", name);
		return button;
	}
	static GUIText Text(string name) { return Add<GUIText>(Obj(name)); }

	static BoxCollider Box(GameObject go, Vector3 size, Vector3 center = default(Vector3), bool trigger = false)
	{
		var box = Add<BoxCollider>(go);
		box.size = size;
		box.center = center;
		box.isTrigger = trigger;
		return box;
	}
	/// <summary>
	/// A 200 by 1 by 3000 box centred at y -0.5 and z 1000 has its top at y 0 and runs from z -500
	/// to 2500, past both finish lines and the last waypoint at 450.
	/// </summary>
	static void Ground() { Box(Obj("Ground"), new Vector3(200, 1, 3000), new Vector3(0, -0.5f, 1000)); }

	/// <summary>A car: body box, four wheel colliders (FL, FR, RL, RR) touching the ground, and its paint.</summary>
	class Car
	{
		public GameObject root;
		public WheelCollider[] wheels = new WheelCollider[4];
		public Transform[] transforms = new Transform[4];
		public Car(string name, string tag, float x, float z, float mass)
		{
			root = Obj(name, x, 0, z);
			root.tag = tag;
			Add<Rigidbody>(root).mass = mass;
			// The body box spans y 0.5 to 1.3, above the wheels.
			Box(root, new Vector3(1.8f, 0.8f, 4), new Vector3(0, 0.9f, 0));
			var names = new[] { "FL", "FR", "RL", "RR" };
			for (int i = 0; i < 4; i++)
			{
				// Even indices go left (x -0.8) and the first two go front (z 1.3), so 0 is FL at
				// (-0.8, 0.4, 1.3) and 3 is RR at (0.8, 0.4, -1.3). A radius of 0.4 at height 0.4
				// puts each wheel's bottom on the ground at y 0.
				wheels[i] = Add<WheelCollider>(Obj(names[i], i % 2 == 0 ? -0.8f : 0.8f, 0.4f, i < 2 ? 1.3f : -1.3f, root));
				wheels[i].radius = 0.4f;
				wheels[i].suspensionDistance = 0.2f;
				transforms[i] = wheels[i].transform;
			}
			Add<Renderer>(Obj("body_exterior", 0, 0, 0, root)).material = new Material { name = "factory_paint" };
		}
		/// <summary>Sets whichever of the usual wheel fields a car script has.</summary>
		public T Drive<T>(T script) where T : Component
		{
			// Field names as the scripts spell them; Set skips the ones a script does not have.
			var fields = new[] { "FrontLeftWheel", "FrontRightWheel", "RareLeftWheel", "RareRightWheel" };
			var meshes = new[] { "frontLeftWheel", "frontRightWheel", "backLeftWheel", "backRightWheel" };
			for (int i = 0; i < 4; i++)
			{
				Set(script, fields[i], wheels[i]);
				Set(script, meshes[i], transforms[i]);
				// AI_Car_M2 calls its back wheels rear wheels.
				Set(script, meshes[i].Replace("back", "rear"), transforms[i]);
			}
			return script;
		}
		public void Meshes()
		{
			foreach (var wheel in wheels)
				Add<AI_CarWheel>(Obj(wheel.name + "_mesh", 0, 0, 0, root)).CorrespondingCollider = wheel;
		}
	}

	static void Levels()
	{
		var singleton = Add<MyUnitySingleton>(Obj("MyUnitySingleton"));
		singleton.backGround_Music = Clip("background_music");
		singleton.button_Sound = Clip("button");
		singleton.raceBtn_Sound = Clip("race_button");
		singleton.gearShift_Sound = Clip("gear_shift");
		singleton.race_Sound = Clip("car_engine");
		singleton.start_Sound = Clip("start");
		var menu = new[] { "MyCars", "Settings", "Credits" };
		for (int i = 0; i < menu.Length; i++)
			Button<Menu_Buttons>(menu[i], 100 + i * 322, 620, 180, 80);
		var levels = new[] { "Level0", "Level1", "Level2", "Level3", "Level4", "Level5", "FreeLevel" };
		for (int i = 0; i < levels.Length; i++)
			Button<Levels_Buttons>(levels[i], 20 + i * 140, 120, 120, 100);
		var race = Button<Start_Race>("Race", 412, 290, 200, 80);
		race.message = Tex("message", 1024, 768);
		race.skin = Skin("message_Skin");
		race.gameObjects = new GameObject[5];
		race.level = new GameObject[5];
		// Indicator n sits at x 60 + 140n, 40 px into the button for Level n and just below it
		// (the button covers y 120 to 220). Both kinds start hidden, so only the Level1 to Level5
		// buttons get one; a script shows the locked or the unlocked one.
		for (int n = 1; n <= 5; n++)
		{
			race.gameObjects[n - 1] = Gui("Locked" + n, 60 + n * 140, 230, 40, 40, Tex("locked"), false).gameObject;
			race.level[n - 1] = Gui("Unlocked" + n, 60 + n * 140, 230, 40, 40, Tex("unlocked"), false).gameObject;
		}
	}

	static void MyCars()
	{
		var controller = Add<Garage_Controller>(Obj("Garage_Controller"));
		controller.cars = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			controller.cars[i] = Obj("Car" + i);
			// Only Car0 is shown at first.
			controller.cars[i].SetActive(i == 0);
		}
		controller.box = Tex("box", 1024, 768);
		controller.skin = Skin("garage_Skin");
		controller.notify_Skin = Skin("notify_Skin");
		var buttons = new[] { "Select", "Unlock", "Customize", "Back" };
		// These are x positions. Select and Unlock share x 560, and only Back starts active, since
		// the active argument is true only for it.
		var rects = new[] { 560f, 560f, 720f, 20f };
		var guis = new GUITexture[4];
		for (int i = 0; i < 4; i++)
			guis[i] = Button<Buttons>(buttons[i], rects[i], 660, 140, 80, buttons[i] == "Back").btn_GUITexture;
		controller.select_Btn = guis[0];
		controller.unLock_Btn = guis[1];
		controller.customize_Btn = guis[2];
		controller.back_Btn = guis[3];

		// The car drives in, stops in the Stop trigger, and an arrow sends it on into the Next trigger.
		var car = new Car("GarageCar", "Untagged", 0, -10, 100);
		var garage = car.Drive(Add<Garage_Car>(car.root));
		garage.GearRatio = new[] { 4f, 3f, 2.2f, 1.7f, 1.3f };
		garage.myCar = car.root;
		garage.car_Body = car.root;
		garage.materials_List = Paints(4);
		garage.skin = Skin("right_Arrow");
		garage.skin1 = Skin("left_Arrow");
		// Trigger walls 10 wide, 4 high and 1 deep, across the garage car's path.
		Add<Stop_Car>(Box(Obj("Stop", 0, 1, 0), new Vector3(10, 4, 1), trigger: true).gameObject);
		Add<Next_Car>(Box(Obj("Next", 0, 1, 12), new Vector3(10, 4, 1), trigger: true).gameObject);
		Ground();
	}

	static void Settings(Settings settings)
	{
		settings.skin = Skin("back_Skin");
		settings.off_Skin = Skin("off_Skin");
		settings.on_Skin = Skin("on_Skin");
	}

	/// <summary>
	/// Five gears. The same array object goes to both the player's car and the opponent in the
	/// level races.
	/// </summary>
	static readonly float[] Ratios = { 3.5f, 2.5f, 1.8f, 1.3f, 1f };

	/// <summary>A level race or the free race: one straight track, the player on the left, the opponent on the right.</summary>
	static void Race<TCar, TOpponent, TZone, TFinish>() where TCar : MyCar where TOpponent : Component where TZone : Component where TFinish : Component
	{
		Ground();
		var finish = Box(Obj("FinishLine", 0, 1, FinishZ), new Vector3(20, 4, 1), trigger: true).gameObject;
		// The finish banner starts hidden.
		Set(Add<TFinish>(finish), "finishTexture", Gui("finish", 312, 200, 400, 200, Tex("finish"), false));
		// Centred 21 units before the line and 40 deep, the zone spans z 259 to 299, so a car
		// crosses it just before the finish box at 299.5 to 300.5.
		Add<TZone>(Box(Obj("Zone", 0, 1, FinishZ - 21), new Vector3(20, 4, 40), trigger: true).gameObject);

		var player = new Car("PlayerCar", "PlayerCar", -3, 0, 200);
		// PlayerCar names its wheel fields differently from the Drive set, so its wheels are
		// assigned here in FL, FR, RL, RR order.
		var drive = Add<PlayerCar>(player.root);
		drive.FrontWheel_left = player.wheels[0];
		drive.FrontWheel_right = player.wheels[1];
		drive.RearWheel_left = player.wheels[2];
		drive.RearWheel_right = player.wheels[3];
		drive.GearRatio = Ratios;
		drive.EngineTorque = 750;
		drive.MaxEngineRPM = 1500;
		// TCar derives from MyCar, so its fields are set directly; the opponent, known only as a
		// Component, goes through Set.
		var car = Add<TCar>(player.root);
		car.finishLine = finish;
		car.timer = Text("timer");
		car.win_Lose = Text("win_Lose");
		car.race_Skin = Skin("race_Skin");
		player.Meshes();

		var enemy = new Car("EnemyCar", "EnemyCar", 3, 0, 200);
		var opponent = enemy.Drive(Add<TOpponent>(enemy.root));
		Set(opponent, "GearRatio", Ratios);
		Set(opponent, "myCar", enemy.root);
		Set(opponent, "finishLine", finish);
		Set(opponent, "carMaterial", Paints(5));
		Set(opponent, "position_Texture", Tex("opponent_position", 700, 15));
		enemy.Meshes();

		var camera = Obj("Camera", 0, 3, -8);
		Add<Camera>(camera);
		// The chase camera is given the player first, then the opponent.
		Add<CarCamera>(camera).GOList = new[] { player.root, enemy.root };
	}

	/// <summary>Waypoints ahead along one lane; the last points back to the start.</summary>
	static void Chain<T>(float x) where T : WayPointChain<T>
	{
		// Four trigger waypoints at z 100, 200, 300 and 450 in lane x, named e.g. "WayPoint0_100".
		// The first is marked as the start, and the last one's next is the first, so 450 leads
		// back to 100. Each T keeps its own static start, so chains do not mix.
		T first = null, last = null;
		foreach (var z in new[] { 100f, 200f, 300f, 450f })
		{
			var point = Add<T>(Box(Obj(typeof(T).Name + "_" + z, x, 1, z), new Vector3(3, 4, 1), trigger: true).gameObject);
			if (first == null)
				(first = point).isStart = true;
			else
				last.next = point;
			last = point;
		}
		last.next = first;
	}

	/// <summary>The drag race: the player, AI_Car_M2 and four waypoint cars, each in its own lane.</summary>
	static void Racing()
	{
		Ground();
		// Forty wide, so the line covers every lane from x -8 to 12.
		var finish = Box(Obj("FinishLine", 0, 1, DragFinishZ), new Vector3(40, 4, 1), trigger: true).gameObject;
		Add<FinishLine_M2>(finish).finishTexture = Gui("finish", 312, 200, 400, 200, Tex("finish"), false);

		var player = new Car("PlayerCar", "PlayerCar", 0, 0, 250);
		// An extra solid box at the car's front left corner, besides the body box.
		Box(Obj("FL_Collider", -0.9f, 0.9f, 1.8f, player.root), new Vector3(0.4f, 0.8f, 0.8f));
		var car = player.Drive(Add<MyCar_M2>(player.root));
		car.GearRatio = new[] { 4f, 3f, 2.3f, 1.8f, 1.4f };
		car.gearshift = Text("gearshift");
		car.timer = Text("timer");
		car.win_Lose = Text("win_Lose");
		car.gear_resultText = Text("gear_resultText");
		car.gear_resultText2 = Text("gear_resultText2");
		car.startText = Add<TextMesh>(Obj("startText"));
		car.gearHud = new[] { Tex("gear_hud0"), Tex("gear_hud1"), Tex("gear_hud2"), Tex("gear_hud3") };
		// The gear display starts on the first HUD texture.
		car.gearTexture = Gui("gear_hud", 742, 440, 124, 120, car.gearHud[0]);
		car.finishLine = finish;
		car.position_Texture = Tex("player_position", 700, 15);
		car.down_Texture = Tex("down", 100, 100);
		car.pause_Texture = Tex("pause", 100, 100);
		car.race_Skin = Skin("race_Skin");
		car.gear_Skin = Skin("gear_Skin");
		car.car_Body = player.root;
		car.materials_List = Paints(4);

		var enemy = new Car("Opponent", "EnemyCar", 4, 0, 240);
		var opponent = enemy.Drive(Add<AI_Car_M2>(enemy.root));
		opponent.PlayerCar = player.root;
		opponent.GearRatio = new[] { 4f, 3f, 2.3f, 1.8f, 1.4f };
		opponent.finishLine = finish;
		opponent.position_Texture = Tex("opponent_position", 700, 15);
		// AI_Car_M2's chain runs along the opponent's own lane at x 4.
		Chain<WayPoint>(4);

		// Camera targets: 0 is the player, 1 the opponent, 2 to 5 are AI_0 to AI_3, filled in by
		// the loop.
		var cars = new[] { player.root, enemy.root, null, null, null, null };
		// With the player at 0 and the opponent at 4, the six cars start in lanes 4 units apart,
		// from -8 to 12.
		var lanes = new[] { -4f, -8f, 8f, 12f };
		var scripts = new[] { typeof(AI_0Script), typeof(AI_1Script), typeof(AI_2Script), typeof(AI_3Script) };
		for (int i = 0; i < 4; i++)
		{
			var ai = new Car("AI_" + i, "Untagged", lanes[i], 0, 200);
			// The script type is chosen per lane, so it is added by Type and its fields set
			// through Set.
			var script = ai.Drive(ai.root.AddComponent(scripts[i]));
			Set(script, "PlayerCar", player.root);
			Set(script, "wheelForce", 700f);
			cars[i + 2] = ai.root;
		}
		// Each AI script's chain lies along the lane its car starts in.
		Chain<WayPoint0>(lanes[0]);
		Chain<WayPoint1>(lanes[1]);
		Chain<WayPoint2>(lanes[2]);
		Chain<WayPoint3>(lanes[3]);

		Add<Pause_Controller>(Obj("Pause_Controller")).skin = Skin("pause_Skin");
		var camera = Obj("Camera", 0, 3, -8);
		Add<Camera>(camera);
		Add<CarCamera>(camera).GOList = cars;
	}
}
