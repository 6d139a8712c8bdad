/*
 * Drives the main menu, the vehicle shop and the upgrade buttons through simulated clicks, touches
 * and frames, then checks the labels in GUI.shown, the objects GameObject.Find locates and the
 * PlayerPrefs keys left behind. Every test starts from Scenes.Menu, directly or through OpenShop.
 * The prefs "Play" and "Back" switch between the MainMenu and Shop panels, while "Player",
 * "TotalCoins", "Item2" and the upgrade values carry choices and purchases.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : FreshRun
{
	/// <summary>
	/// Keeps only the Scenes.Vehicles names that currently resolve to an object, so a test can tell
	/// which vehicle is shown.
	/// </summary>
	static GameObject[] Shown()
	{
		return Scenes.Vehicles.Select(GameObject.Find).Where(v => v != null).ToArray();
	}

	static void OpenShop()
	{
		// Setting "Play" before the menu loads lets the following frames swap the main menu for
		// the shop.
		PlayerPrefs.SetInt("Play", 1);
		Scenes.Menu();
		Engine.Frame();
		Engine.Frame();
	}

	[Fact]
	public void MainMenuOpensTheShopAndSetsThePrefsThatTheLevelReads()
	{
		Scenes.Menu();
		Engine.Frame();
		Assert.Equal(new[] { "Play", "Sound: On", "Steering: Tilt" }, GUI.shown);
		// After these two clicks both toggles read the other way, and the sound flag follows.
		Scenes.Click(400, 250);
		Scenes.Click(400, 150);
		Assert.Equal(new[] { "Play", "Sound: Off", "Steering: Buttons" }, GUI.shown);
		Assert.False(Sound.is_Sound_On);
		// Play sets "Play" to 1 and "Back" to 0, and the shop becomes active.
		Scenes.Click(400, 330);
		Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("Play"), PlayerPrefs.GetInt("Back") });
		Assert.True(GameObject.Find("Shop").active);

		// The level reads the menu's prefs: with sound off the car stays silent, and button
		// steering shows Right and Left.
		PlayerPrefs.SetString("Player", "Taxi");
		PlayerCar_Script car = Scenes.Level();
		Engine.Frame();
		Assert.False(car.audio.isPlaying);
		Assert.Equal(new[] { "Right", "Left" }, GUI.shown);
	}

	[Fact]
	public void ShopSelectSwitchesPanelsAndBackWins()
	{
		Scenes.Menu();
		Engine.Frame();
		Assert.Null(GameObject.Find("Shop"));
		Assert.NotNull(GameObject.Find("MainMenu"));
		PlayerPrefs.SetInt("Play", 1);
		Engine.Frame();
		Assert.Null(GameObject.Find("MainMenu"));
		Assert.Null(GameObject.Find("Main Camera"));
		Assert.NotNull(GameObject.Find("Shop"));
		// With "Play" still 1, setting "Back" brings back the main menu and camera and removes the
		// shop.
		PlayerPrefs.SetInt("Back", 1);
		Engine.Frame();
		Assert.NotNull(GameObject.Find("MainMenu"));
		Assert.NotNull(GameObject.Find("Main Camera"));
		Assert.Null(GameObject.Find("Shop"));
	}

	[Fact]
	public void VehicleShopShowsOneSpinningVehicleWithinRangeAndPlaysTheFirst()
	{
		OpenShop();
		Assert.Equal("Taxi", Shown().Single().name);
		Assert.True(Shown()[0].transform.eulerAngles.y > 0);
		Assert.Contains("$: 0", GUI.shown);
		// A left click on the first vehicle keeps Taxi shown.
		Scenes.Click(60, 220);
		Assert.Equal("Taxi", Shown().Single().name);
		// Five right clicks pass four vehicles, and the fifth stays on the last, Limo, repeating
		// its price. Four left clicks then land on Taxi, the only unlocked one, so play can load
		// it.
		foreach (string price in new[] { "$: 600", "$: 1000", "$: 2000", "$: 3000", "$: 3000" }) {
			Scenes.Click(790, 200);
			Assert.Contains(price, GUI.shown);
			Assert.Contains("lock", GUI.shown);
		}
		Assert.Equal("Limo", Shown().Single().name);
		for (int step = 0; step < 4; step++)
			Scenes.Click(60, 220);
		Scenes.Click(420, 80);
		Assert.Equal("Taxi", PlayerPrefs.GetString("Player"));
		Assert.Equal(7, Application.levelToLoad);
	}

	[Fact]
	public void TheLockBuysAtThePriceAndThePlayButtonThenLoadsTheLevel()
	{
		OpenShop();
		// Van costs 600, so 599 fails and exactly 600 sets "Item2" and shows it as free to play.
		PlayerPrefs.SetFloat("TotalCoins", 599);
		Scenes.Click(790, 200);
		Scenes.Click(420, 180);
		Assert.Equal(0, PlayerPrefs.GetInt("Item2"));
		PlayerPrefs.SetFloat("TotalCoins", 600);
		Scenes.Click(420, 180);
		Assert.Equal(1, PlayerPrefs.GetInt("Item2"));
		Assert.Contains("$: 0", GUI.shown);
		Assert.Contains("play", GUI.shown);
		// No level is requested until play is pressed.
		Assert.Equal(-1, Application.levelToLoad);
		Scenes.Click(420, 80);
		Assert.Equal("Van", PlayerPrefs.GetString("Player"));
		Assert.Equal(7, Application.levelToLoad);
	}

	[Fact]
	public void BackReturnsToTheMainMenuAndTheAdButtonAsksForAnAd()
	{
		OpenShop();
		Assert.Contains("video ad asked for", Log(() => Scenes.Click(400, 440)));
		Scenes.Click(100, 440);
		Assert.NotNull(GameObject.Find("MainMenu"));
		Assert.Null(GameObject.Find("Shop"));
	}

	static ShopBttns Upgrade(string name)
	{
		return GameObject.Find(name).GetComponent<ShopBttns>();
	}

	[Fact]
	public void AnUpgradeClickBuysTheNextLevel()
	{
		// At level 3 the cost is 300 and the bar width -128. One purchase leaves 1000 - 300 = 700
		// coins, level 4, cost 400 and width -64.
		PlayerPrefs.SetInt("EngValue", 3);
		PlayerPrefs.SetFloat("TotalCoins", 1000);
		Scenes.Menu();
		Engine.Frame();
		ShopBttns engine = Upgrade("Engine");
		Assert.Equal(-128, engine.engBar.pixelInset.width, 3);
		Assert.Equal("300", engine.costText.text);
		Scenes.Click(200, 270);
		Assert.Equal(700, PlayerPrefs.GetFloat("TotalCoins"));
		Assert.Equal("700", engine.totalCoinsText.text);
		Assert.Equal(4, PlayerPrefs.GetInt("EngValue"));
		Assert.Equal(-64, engine.engBar.pixelInset.width, 3);
		Assert.Equal("400", engine.costText.text);
	}

	[Fact]
	public void UpgradesNeedMoreThanTheCostAndStopAtTheirCaps()
	{
		// Engine level 5 is capped and shows "---". Suspension at 9 costs 900, which fails with
		// exactly 900 coins and succeeds with 901, leaving 1 and a capped level 10.
		PlayerPrefs.SetInt("EngValue", 5);
		PlayerPrefs.SetInt("SusValue", 9);
		PlayerPrefs.SetFloat("TotalCoins", 900);
		Scenes.Menu();
		Engine.Frame();
		Assert.Equal("---", Upgrade("Engine").costText.text);
		Assert.Equal("900", Upgrade("Suspension").costText.text);
		Scenes.Click(200, 270);
		Scenes.Click(200, 220);
		Assert.Equal(900, PlayerPrefs.GetFloat("TotalCoins"));
		PlayerPrefs.SetFloat("TotalCoins", 901);
		Scenes.Click(200, 220);
		Assert.Equal(10, PlayerPrefs.GetInt("SusValue"));
		Assert.Equal("---", Upgrade("Suspension").costText.text);
		Scenes.Click(200, 220);
		Assert.Equal(1, PlayerPrefs.GetFloat("TotalCoins"));
		Assert.Equal(5, PlayerPrefs.GetInt("EngValue"));
	}

	[Fact]
	public void AnUpgradeButtonShowsItsPressAndClicksWhenTheSoundIsOn()
	{
		Scenes.Menu();
		Engine.Frame();
		ShopBttns tyres = Upgrade("Tyers");
		// A touch beginning on the button swaps in the pressed texture and plays the click. With
		// sound off a press still swaps the texture, but no second click is played.
		Hold(200, 170, TouchPhase.Began);
		Assert.Equal(tyres.btnTex[1], tyres.btn.texture);
		Assert.Equal(new[] { tyres.click }, tyres.audio.oneShots);
		Hold(600, 400, TouchPhase.Ended);
		Assert.Equal(tyres.btnTex[0], tyres.btn.texture);
		Sound.is_Sound_On = false;
		Hold(200, 170, TouchPhase.Began);
		Assert.Equal(tyres.btnTex[1], tyres.btn.texture);
		Assert.Single(tyres.audio.oneShots);
	}
}
