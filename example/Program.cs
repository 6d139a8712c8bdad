// The start: plays the menu scene and level 7 as a user would, through the engine stand-in, and
// prints what the screen shows after each step.
using System;
using System.Linq;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Prints what the last frame left behind: each frame's OnGUI clears and refills GUI.shown, so
	/// call this only after a frame has run.
	/// </summary>
	static void Show(string step)
	{
		Console.WriteLine("== " + step);
		Console.WriteLine("   GUI: " + string.Join(" | ", GUI.shown));
		// GameObject.Find skips inactive objects, so this gives the first vehicle name that has an
		// active object, or null if none does.
		GameObject vehicle = Scenes.Vehicles.Select(GameObject.Find).FirstOrDefault(v => v != null);
		PlayerCar_Script car = vehicle == null ? null : vehicle.GetComponent<PlayerCar_Script>();
		if (car == null) {
			Console.WriteLine("   vehicle shown: " + vehicle + ", costs: " + string.Join(", ", Enum.GetNames(typeof(shopBtn)).Select(n => n + " " + GameObject.Find(n + " cost").GetComponent<GUIText>().text)));
			return;
		}
		Console.WriteLine("   speed " + car.speedText.text + ", distance " + car.distance.text + ", coins " + car.coins.text + ", petrol bar " + car.petrolBar.pixelInset.width + ", acceleration bar " + car.AccrationBar.pixelInset.width);
		Console.WriteLine("   front torque " + car.FrontLeftWheel.motorTorque + ", rear brake " + car.RearLeftWheel.brakeTorque + ", steer " + car.FrontLeftWheel.steerAngle + ", gear " + car.CurrentGear);
		Console.WriteLine("   IsPick " + PlayerCar_Script.IsPick + ", IsBrake " + PlayerCar_Script.IsBrake + ", allpickup " + passenger_script.allpickup + ", levelComplete " + car.levelComplete.active + ", gameOver " + car.gameOverMenu.active);
	}

	// In place of physics: the car moves to z at 10 m/s, its wheels turning with it.
	static void Drive(PlayerCar_Script car, float z)
	{
		// Each frame moves 0.2 in 0.02 s, which matches the 10 m/s velocity: going from 0 to 20
		// takes about 100 frames.
		while (car.transform.position.z < z) {
			car.rigidbody.velocity = new Vector3(0, 0, 10);
			car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = 300;
			car.transform.position = car.transform.position + new Vector3(0, 0, 0.2f);
			Engine.Frame();
		}
		// The car is left stopped, because passengers board only when its speed is below 0.1.
		car.rigidbody.velocity = Vector3.zero;
		car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = 0;
	}

	static void Main()
	{
		Scenes.Menu();
		Engine.Frame();
		Show("main menu");
		// Play spans x 320–480 and y 96–168 from the top; y 330 from the bottom is 150 from the
		// top, which is inside it.
		Scenes.Click(400, 330);
		Show("Play: the shop shows");
		Scenes.Click(790, 200);
		Show("next arrow: vehicle 1, its price and lock");
		Scenes.Click(420, 180);
		Show("lock clicked with $0: still locked");
		Scenes.Click(60, 220);
		Scenes.Click(420, 80);
		Show("back to vehicle 0, Play");

		// Scenes.Level resets levelToLoad to -1, so the request must be read before loading.
		if (Application.levelToLoad != 7)
			throw new InvalidOperationException("level 7 was not asked for");
		PlayerCar_Script car = Scenes.Level();
		Engine.Frame();
		Show("level 7 loaded");
		// Set after loading, since Engine.Reset clears touches; (745, 50) lies inside RacePadal,
		// so the forward pedal stays held for every later frame.
		Input.touches = new[] { new Touch { phase = TouchPhase.Stationary, position = new Vector2(745, 50) } };
		Drive(car, 20);
		Scenes.Enter(car, "coin");
		Engine.Frame();
		Show("forward pedal held, coin taken");
		Drive(car, 40);
		Scenes.Enter(car, "petrol can");
		Engine.Frame();
		Show("petrol can taken");
		Drive(car, 60);
		Show("at the pick-up point: the car brakes");
		Engine.Frame();
		Engine.Frame();
		Show("stopped: the passenger has boarded");
		Drive(car, 100);
		// 200 frames are 4 s, enough for the 3 s before levelComplete shows.
		for (int frame = 0; frame < 200 && !car.levelComplete.active; frame++)
			Engine.Frame();
		Show("at the drop-off, 3 s later");
		Console.WriteLine("   LockedLevel8 " + PlayerPrefs.GetInt("LockedLevel8") + ", besttime " + PlayerPrefs.GetFloat("besttime") + ", TotalCoins " + PlayerPrefs.GetFloat("TotalCoins"));
	}
}
