// The host's part of the two scenes: builds in code what the scene files would hold, and sets the
// public fields as the inspector would. Art is blank placeholders.
using System;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Names of the shop's vehicle objects, in slot order; Program looks for the shown vehicle by
	/// these same names.
	/// </summary>
	public static readonly string[] Vehicles = { "Taxi", "Van", "Jeep", "Bus", "Limo" };

	static Texture2D Art(string name)
	{
		return new Texture2D { name = name };
	}

	/// <summary>
	/// Inactive objects get no messages, and GameObject.Find and FindObjectOfType skip them, so
	/// hidden objects serve as prefabs and as panels not yet shown.
	/// </summary>
	static GameObject Hidden(string name)
	{
		GameObject gameObject = new GameObject(name);
		gameObject.SetActive(false);
		return gameObject;
	}

	static GUITexture Bar(string name, Rect inset)
	{
		GUITexture bar = new GameObject(name).AddComponent<GUITexture>();
		bar.pixelInset = inset;
		return bar;
	}

	static GUIText Text(string name)
	{
		return new GameObject(name).AddComponent<GUIText>();
	}

	// A trigger, hidden when it stands for a prefab.
	public static GameObject Trigger(string name, string tag, float z, bool prefab = false)
	{
		// The car reacts to the tag, as the tests' c50, petrol and Checkpoint triggers show; the
		// Collider added here is what Enter hands to the car.
		GameObject gameObject = prefab ? Hidden(name) : new GameObject(name);
		gameObject.tag = tag;
		gameObject.transform.position = new Vector3(0, 0, z);
		gameObject.AddComponent<Collider>();
		return gameObject;
	}

	public static void Menu()
	{
		// Clears the objects, routines and touches left from any earlier scene.
		Engine.Reset();
		Application.loadedLevel = 0;
		ShopSelect select = new GameObject("ShopSelect").AddComponent<ShopSelect>();
		select.MainCamera = new GameObject("Main Camera");
		select.MainMenu = new GameObject("MainMenu");
		select.MainMenu.AddComponent<MainMenu>();
		select.Shop = new GameObject("Shop");
		select.Shop.AddComponent<Shop>().player_Selecter = Vehicles.Select(Hidden).ToArray();
		new GameObject("UnityAd").AddComponent<CallUnityAd>();

		// Bars 0 to 3 go to engine, suspension, tyres and fuel. They are stacked 50 pixels apart
		// from y 260 down and start at width 0.
		GUITexture[] bars = Enumerable.Range(0, 4).Select(i => Bar("bar" + i, new Rect(700, 260 - 50 * i, 0, 20))).ToArray();
		GUIText wallet = Text("wallet");
		foreach (shopBtn type in Enum.GetValues(typeof(shopBtn))) {
			GameObject button = new GameObject(type.ToString());
			button.AddComponent<AudioSource>();
			ShopBttns upgrade = button.AddComponent<ShopBttns>();
			upgrade.BtnType = type;
			upgrade.btn = button.AddComponent<GUITexture>();
			// Each button is placed by its enum value, 50 pixels lower per step from y 260.
			upgrade.btn.pixelInset = new Rect(130, 260 - 50 * (int)type, 180, 40);
			upgrade.btnTex = new[] { Art("upgrade"), Art("upgrade_pressed") };
			upgrade.click = new AudioClip { name = "click" };
			upgrade.engBar = bars[0];
			upgrade.susBar = bars[1];
			upgrade.TyrBar = bars[2];
			upgrade.FeulBar = bars[3];
			upgrade.totalCoinsText = wallet;
			upgrade.costText = Text(type + " cost");
			// Price per upgrade level, in steps of 100: Suspension gets ten levels, 100 to 1000,
			// and every other type five, 100 to 500.
			upgrade.costValue1 = Enumerable.Range(1, type == shopBtn.Suspension ? 10 : 5).Select(level => level * 100f).ToArray();
		}
	}

	// Level 7, with the vehicle that the "Player" pref names.
	public static PlayerCar_Script Level()
	{
		Engine.Reset();
		Application.loadedLevel = 7;
		// passenger_script looks the car up by this same pref, so the object must bear exactly
		// that name.
		GameObject vehicle = new GameObject(PlayerPrefs.GetString("Player"));
		vehicle.AddComponent<Rigidbody>();
		vehicle.AddComponent<AudioSource>();
		PlayerCar_Script car = vehicle.AddComponent<PlayerCar_Script>();
		car.FrontLeftWheel = vehicle.AddComponent<WheelCollider>();
		car.FrontRightWheel = vehicle.AddComponent<WheelCollider>();
		car.RearLeftWheel = vehicle.AddComponent<WheelCollider>();
		car.RearRightWheel = vehicle.AddComponent<WheelCollider>();
		// The tests take first-gear drive torque as EngineTorque / 4.31 × 1.5, using the first
		// ratio here.
		car.GearRatio = new[] { 4.31f, 2.71f, 1.88f, 1.41f, 1.13f, 0.93f };
		car.EngineTorque = 500;
		car.fuelConsume = true;

		car.hud = new GameObject("hud");
		car.speedText = Text("speed");
		car.distance = Text("distance");
		car.coins = Text("coins");
		car.petrolBar = Bar("petrolBar", new Rect(20, 440, 0, 20));
		car.petrolWarnning = Hidden("petrolWarnning");
		car.petrolWarnningSound = new AudioClip { name = "warning" };
		car.AccrationBar = Bar("AccrationBar", new Rect(400, 440, 0, 20));
		car.PadalTexture = new[] { Art("pedal"), Art("pedal_pressed") };
		// The tests press the pedals at (745, 50) and (575, 50), inside these insets: forward x
		// 700–790, back x 530–620, both y 10–149.
		car.RacePadal = Bar("RacePadal", new Rect(700, 10, 90, 139));
		car.backPadal = Bar("backPadal", new Rect(530, 10, 90, 139));
		car.pauseButton = new GameObject("pause");
		car.levelComplete = Hidden("levelComplete");
		car.gameOverMenu = Hidden("gameOverMenu");

		// The course runs along z: coin at 20, checkpoint at 30, petrol at 40, pick-up at 60,
		// checkpoint at 90, drop-off at 100, the order in which Program drives.
		Trigger("coin", "c50", 20);
		Trigger("Cube2", "Checkpoint", 30);
		Trigger("petrol can", "petrol", 40);
		new GameObject("pickpoint").transform.position = new Vector3(0, 0, 60);
		new GameObject("passenger").AddComponent<passenger_script>();
		Trigger("Cube4", "Checkpoint", 90);
		new GameObject("destinationpoint").transform.position = new Vector3(0, 0, 100);
		car.prefebsArray = new[] { Hidden("passenger figure") };
		// Hidden like a prefab; passing a checkpoint places an active copy at the next
		// checkpoint's z, which is 90 for Cube4.
		car.coinsPrfeb = Trigger("coin prefab", "c100", 0, true);
		return car;
	}

	// A click, in screen pixels from the bottom left. A panel that it shows starts in the next
	// frame and draws in the one after.
	public static void Click(float x, float y)
	{
		Engine.Frame(0.02f, new Vector2(x, y));
		Engine.Frame();
		Engine.Frame();
	}

	// What the physics would do: the car enters the named trigger.
	public static void Enter(PlayerCar_Script car, string name)
	{
		// Find sees only active objects, so entering a trigger that was already taken gives null,
		// and GetComponent then throws.
		car.SendMessage("OnTriggerEnter", GameObject.Find(name).GetComponent<Collider>());
	}
}
