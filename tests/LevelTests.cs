/*
 * Checks PlayerCar_Script and the passengers in level 7, built by Scenes.Level and stepped with
 * Engine.Frame at 0.02 s a frame, while each fact sets touches, tilt, positions, velocities and
 * wheel rpm by hand. xUnit makes a new instance for each fact, so FreshRun's constructor resets
 * the static prefs, time scale, input and sound flag before every one. Facts run one at a time
 * because that state is shared. Each fact reads wheels, bars, texts, prefs and static flags after
 * the frames it ran.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh run: no prefs, time running, no input.
public abstract class FreshRun
{
	protected FreshRun()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Input.touches = new Touch[0];
		Input.acceleration = Vector3.zero;
		Sound.is_Sound_On = true;
	}

	protected static void Run(float seconds)
	{
		// The count is rounded so that float error in the quotient cannot add or drop a frame:
		// Run(1) is 50 frames and Run(2.9f) is 145. With timeScale 0 the frames still run, but
		// deltaTime is then 0, so pending waits stop counting down.
		for (int frame = 0; frame < System.Math.Round(seconds / 0.02f); frame++)
			Engine.Frame();
	}

	// What the scripts and the ad stand-ins log while the action runs.
	protected static string Log(Action action)
	{
		TextWriter error = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		action();
		Console.SetError(error);
		return log.ToString();
	}

	protected static void Hold(float x, float y, TouchPhase phase = TouchPhase.Stationary)
	{
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
		Engine.Frame();
	}
}

public class LevelTests : FreshRun
{
	PlayerCar_Script car;
	WheelCollider[] Wheels { get { return new[] { car.FrontLeftWheel, car.FrontRightWheel, car.RearLeftWheel, car.RearRightWheel }; } }

	void Load()
	{
		PlayerPrefs.SetString("Player", "Taxi");
		car = Scenes.Level();
		Engine.Frame();
	}

	void MoveTo(float x, float z)
	{
		car.transform.position = new Vector3(x, 0, z);
		Engine.Frame();
	}

	[Fact]
	public void UpgradesShapeTheCar()
	{
		PlayerPrefs.SetInt("EngValue", 3);
		PlayerPrefs.SetInt("SusValue", 4);
		PlayerPrefs.SetInt("TyrValue", 2);
		Assert.Contains("banner asked for", Log(Load));
		// EngValue 3 lifts the scene's 500 to 650, and EngValue 2 in later facts gives 600: both
		// fit 500 plus 50 a level. With no pedal held the acceleration bar sits at -300.
		Assert.Equal(650, car.EngineTorque);
		Assert.All(Wheels, w => Assert.Equal(0.05f, w.suspensionSpring.targetPosition, 5));
		Assert.All(Wheels, w => Assert.Equal(7, w.forwardFriction.extremumSlip));
		Assert.Equal(-300, car.AccrationBar.pixelInset.width);
	}

	[Fact]
	public void PedalsDriveTheFrontWheelsAndTheBarStopsAtZero()
	{
		Load();
		Hold(745, 50);
		// In first gear the held pedal gives each front wheel 500 / 4.31 × 1.5 ≈ 174, and the bar
		// grows to -300 + 174 × 1.6 ≈ -21.6.
		Assert.Equal(500 / 4.31f * 1.5f, car.FrontLeftWheel.motorTorque, 3);
		Assert.Equal(car.FrontLeftWheel.motorTorque, car.FrontRightWheel.motorTorque);
		Assert.Equal(new[] { car.PadalTexture[1], car.PadalTexture[0] }, new[] { car.RacePadal.texture, car.backPadal.texture });
		Assert.Equal(-300 + car.FrontLeftWheel.motorTorque * 1.6f, car.AccrationBar.pixelInset.width, 2);
		Hold(575, 50);
		Assert.Equal(-500 / 4.31f * 1.5f, car.FrontRightWheel.motorTorque, 3);
		Assert.Equal(car.PadalTexture[1], car.backPadal.texture);
		Hold(745, 50, TouchPhase.Moved);
		// A Moved touch uses 0.005 in place of 1.5, giving about 0.58.
		Assert.Equal(500 / 4.31f * 0.005f, car.FrontLeftWheel.motorTorque, 4);
		Assert.Equal(car.PadalTexture[0], car.RacePadal.texture);
		car.EngineTorque = 2000;
		Hold(745, 50);
		// At 2000 the bar would reach -300 + 696 × 1.6 ≈ 814, so 0 is its cap.
		Assert.Equal(0, car.AccrationBar.pixelInset.width);
	}

	[Fact]
	public void ButtonSteeringTurnsByTenDegrees()
	{
		PlayerPrefs.SetInt("steering", 1);
		Load();
		// With "steering" at 1 the two button texts are drawn; a touch at (165, 50) steers 10, one
		// at (50, 50) steers -10, and one elsewhere straightens.
		Assert.Equal(new[] { "Right", "Left" }, GUI.shown);
		Hold(165, 50);
		Assert.Equal(10, car.FrontLeftWheel.steerAngle);
		Hold(50, 50);
		Assert.Equal(-10, car.FrontRightWheel.steerAngle);
		Hold(400, 300);
		Assert.Equal(0, car.FrontLeftWheel.steerAngle);
	}

	[Fact]
	public void TiltSteersByDefault()
	{
		Load();
		Input.acceleration = new Vector3(0.5f, 0, 0);
		Hold(165, 50);
		Assert.Empty(GUI.shown);
		// Without the steering pref nothing is drawn, and an x tilt of 0.5 turns both front wheels
		// 8 degrees, 16 per unit of tilt.
		Assert.Equal(8, car.FrontLeftWheel.steerAngle, 3);
		Assert.Equal(8, car.FrontRightWheel.steerAngle, 3);
	}

	void Spin(float rpm)
	{
		car.FrontLeftWheel.rpm = car.FrontRightWheel.rpm = rpm;
		Engine.Frame();
	}

	[Fact]
	public void GearsShiftUpDownOrStayAndThePitchFollowsRpm()
	{
		Load();
		Spin(1000);
		Assert.Equal(1, car.CurrentGear);
		Assert.Equal(1, car.audio.pitch);
		Spin(100);
		Assert.Equal(1, car.CurrentGear);
		Spin(300);
		Assert.Equal(0, car.CurrentGear);
		// The expected pitch is 300 × 2.71 / 3000 + 0.35 ≈ 0.621, using the second ratio even
		// though the gear reads 0 after the frame.
		Assert.Equal(300 * 2.71f / 3000 + 0.35f, car.audio.pitch, 4);
		Spin(5000);
		Assert.Equal(0, car.CurrentGear);
	}

	[Fact]
	public void SpeedInMphAndDistanceAddUp()
	{
		Load();
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Run(1);
		// 10 m/s is about 22.4 mph, shown as 22.
		Assert.Equal("22", car.speedText.text);
		Assert.Equal("2", car.distance.text);
	}

	[Fact]
	public void FuelDrainsWithSpeedSlowerWithTheUpgrade()
	{
		Load();
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Run(1);
		float plain = car.petrolBar.pixelInset.width;
		// After 1 s at 22 mph the bar is at about -22 × 800 / 7680 ≈ -2.29; FeulValue 3 drains it
		// at 16/28 of that rate, about -1.31.
		Assert.Equal(-22 * 800 / 7680f, plain, 1);
		PlayerPrefs.SetInt("FeulValue", 3);
		Load();
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Run(1);
		Assert.Equal(plain * 16 / 28, car.petrolBar.pixelInset.width, 1);
	}

	void Fuel(float width)
	{
		car.petrolBar.pixelInset = new Rect(0, 0, width, 20);
		Engine.Frame();
	}

	[Fact]
	public void FuelWarningShowsInItsBandsAndSoundsOnceEachTime()
	{
		Load();
		// The warning stays hidden at these widths. It shows at -110.5 and -110.6 with one sound,
		// and shows again at -104.5, after -108, with a second sound. With sound off, re-entering
		// plays nothing.
		foreach (float width in new[] { -109, -111.5f, -103, -106 }) {
			Fuel(width);
			Assert.False(car.petrolWarnning.active);
		}
		Fuel(-110.5f);
		Fuel(-110.6f);
		Assert.True(car.petrolWarnning.active);
		Assert.Single(car.audio.oneShots);
		Fuel(-108);
		Fuel(-104.5f);
		Assert.True(car.petrolWarnning.active);
		Assert.Equal(new[] { car.petrolWarnningSound, car.petrolWarnningSound }, car.audio.oneShots);
		Sound.is_Sound_On = false;
		Fuel(-108);
		Fuel(-104.5f);
		Assert.Equal(2, car.audio.oneShots.Count);
	}

	[Fact]
	public void AnEmptyTankBleedsTorqueThenEndsTheGame()
	{
		PlayerPrefs.SetInt("EngValue", 2);
		Load();
		Fuel(-161);
		Run(1);
		// One second with an empty tank takes the 600 torque to about 600 - 80 - 1.6 = 518.4; the
		// game ends within the next 7 s and time stops.
		Assert.Equal(600 - 80 - 1.6f, car.EngineTorque, 0);
		Assert.False(car.gameOverMenu.active);
		Run(7);
		Assert.True(car.gameOverMenu.active);
		Assert.Equal(0, Time.timeScale);
		Assert.DoesNotContain("interstitial asked for", Log(() => Run(0.1f)));
	}

	[Fact]
	public void PetrolCanRefuels()
	{
		PlayerPrefs.SetInt("EngValue", 2);
		Load();
		car.EngineTorque = 10;
		Fuel(-161);
		Scenes.Enter(car, "petrol can");
		// The can restores the upgraded torque of 600 from whatever it had dropped to, sets the
		// bar back to its starting width of 0, and is removed.
		Assert.Equal(600, car.EngineTorque);
		Assert.Equal(0, car.petrolBar.pixelInset.width);
		Assert.Null(GameObject.Find("petrol can"));
	}

	[Fact]
	public void CoinsAddUp()
	{
		Load();
		foreach (string tag in new[] { "c100", "c500" })
			Scenes.Trigger(tag, tag, 0);
		foreach (string name in new[] { "coin", "c100", "c500" })
			Scenes.Enter(car, name);
		Assert.Equal("650", car.coins.text);
		Assert.Null(GameObject.Find("coin"));
		Assert.Null(GameObject.Find("c500"));
	}

	[Fact]
	public void CheckpointsCountInOrderAndPlaceACoinAtTheNext()
	{
		Load();
		// Cube4, reached out of order, is not taken; Cube2 is, and the coin copy lands at 90,
		// which is Cube4's z.
		Scenes.Enter(car, "Cube4");
		Assert.NotNull(GameObject.Find("Cube4"));
		Scenes.Enter(car, "Cube2");
		Assert.Null(GameObject.Find("Cube2"));
		Assert.Equal(90, GameObject.Find("coin prefab(Clone)").transform.position.z);
	}

	[Fact]
	public void PassengersBoardAtThePickUpAndTheLevelCompletesAtTheDropOff()
	{
		Load();
		car.rigidbody.velocity = new Vector3(0, 0, 5);
		MoveTo(0, 59);
		// At z 59, moving at 5, the rear wheels brake with 1000, but nobody boards until the speed
		// is below 0.1.
		Assert.Equal(1000, car.RearLeftWheel.brakeTorque);
		Assert.Equal(1000, car.RearRightWheel.brakeTorque);
		Assert.False(passenger_script.allpickup);
		car.rigidbody.velocity = Vector3.zero;
		Engine.Frame();
		// One stopped frame boards the only passenger, sets allpickup and clears IsBrake; the
		// wheels lose their brake torque one frame later.
		Assert.True(passenger_script.allpickup);
		Assert.False(PlayerCar_Script.IsBrake);
		Assert.Null(GameObject.Find("passenger"));
		Engine.Frame();
		Assert.Equal(0, car.RearLeftWheel.brakeTorque);
		// At the drop-off a figure copy appears at the car's x and the brakes go on; levelComplete
		// shows 3 s later, between 2.9 and 3.1.
		MoveTo(1.5f, 101.5f);
		Assert.Equal(1.5f, GameObject.Find("passenger figure(Clone)").transform.position.x);
		Assert.Equal(1000, car.RearLeftWheel.brakeTorque);
		Run(2.9f);
		Assert.False(car.levelComplete.active);
		Run(0.2f);
		Assert.True(car.levelComplete.active);
	}

	[Fact]
	public void PickUpAndDropOffZonesHaveEdges()
	{
		Load();
		// Pick-up is missed at x 1.01 and at z 58.99 but taken at (-1, 61). The drop-off does
		// nothing before a pick-up. After one, it is missed at x 1.51 and at z 98.49 but taken at
		// (-1.5, 98.5).
		MoveTo(1.01f, 60);
		MoveTo(0, 58.99f);
		Assert.False(PlayerCar_Script.IsPick);
		MoveTo(0, 100);
		Run(3.1f);
		Assert.Null(GameObject.Find("passenger figure(Clone)"));
		MoveTo(-1, 61);
		Assert.True(PlayerCar_Script.IsPick);
		Engine.Frame();
		MoveTo(1.51f, 100);
		MoveTo(0, 98.49f);
		Assert.Null(GameObject.Find("passenger figure(Clone)"));
		MoveTo(-1.5f, 98.5f);
		Assert.NotNull(GameObject.Find("passenger figure(Clone)"));
	}

	void Finish()
	{
		Scenes.Trigger("finish", "finish", 0);
		Scenes.Enter(car, "finish");
	}

	[Fact]
	public void FinishCompletesTheLevelAndKeepsTheCoinsEarned()
	{
		PlayerPrefs.SetFloat("TotalCoins", 100);
		Load();
		car.rigidbody.velocity = new Vector3(0, 0, 10);
		Run(2);
		Assert.Contains("interstitial asked for", Log(Finish));
		// Finishing level 7 stores 8 under LockedLevel8, adds 4 coins to the 100 already kept, and
		// records the 2 s run as besttime.
		Assert.Equal(8, PlayerPrefs.GetInt("LockedLevel8"));
		Assert.False(car.audio.isPlaying);
		Assert.True(car.levelComplete.active);
		Assert.False(car.pauseButton.active);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(104, PlayerPrefs.GetFloat("TotalCoins"));
		Assert.Equal(2, PlayerPrefs.GetFloat("besttime"), 1);
	}

	[Fact]
	public void TheLowerTimeIsKeptAsBest()
	{
		Load();
		Run(2);
		Finish();
		Load();
		Run(3);
		Finish();
		// Runs of 2, 3 and then 1 s: the 3 leaves the best at 2, and the 1 replaces it.
		Assert.Equal(2, PlayerCar_Script.besttime, 1);
		Load();
		Run(1);
		Finish();
		Assert.Equal(1, PlayerPrefs.GetFloat("besttime"), 1);
	}

	[Fact]
	public void TrafficEndsTheGameAfterTwoSeconds()
	{
		Load();
		Collider traffic = Scenes.Trigger("truck", "trafic", 0).GetComponent<Collider>();
		// The tag spelled "trafic" ends the game 2 s after the hit, between 1.9 and 2.1, and asks
		// for an interstitial.
		car.SendMessage("OnCollisionEnter", new Collision { collider = traffic });
		Run(1.9f);
		Assert.False(car.gameOverMenu.active);
		Assert.Contains("interstitial asked for", Log(() => Run(0.2f)));
		Assert.True(car.gameOverMenu.active);
		Assert.False(car.pauseButton.active);
		Assert.False(car.audio.isPlaying);
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void AGameOverTriggerEndsTheGameAfterThreeSeconds()
	{
		Load();
		Scenes.Trigger("water", "gameOver", 0);
		Scenes.Enter(car, "water");
		Run(2.9f);
		Assert.False(car.gameOverMenu.active);
		Run(0.2f);
		Assert.True(car.gameOverMenu.active);
	}

	[Fact]
	public void TheSoundPrefSilencesTheMusic()
	{
		Load();
		Assert.True(car.audio.isPlaying);
		// Sound pref 1 keeps the music off and sets Sound.is_Sound_On to false, which FreshRun had
		// set to true.
		PlayerPrefs.SetInt("sound", 1);
		Load();
		Assert.False(car.audio.isPlaying);
		Assert.False(Sound.is_Sound_On);
	}
}
