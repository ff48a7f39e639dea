// The garage menu's jobs, on scene 0 as the example builds it, through the example's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Starts each test as the program starts, with the engine's static state cleared.</summary>
public abstract class SceneTest {
	/// <summary>
	/// Engine, prefs, input and ad state are static and survive between tests, so each test resets
	/// them before Host.Start rebuilds the garage; the assembly attribute keeps tests from running
	/// side by side on that shared state.
	/// </summary>
	protected SceneTest () {
		PlayerPrefs.DeleteAll ();
		Time.timeScale = 1;
		AudioListener.pause = false;
		Engine.quitting = false;
		RCC_Settings.instance = new RCC_Settings ();
		AdmobManager.instance = new AdmobManager ();
		Host.Start ();
	}

	protected static void Run (params string[] commands) {
		// Every answer must be a screen line, so an error or "the engine is off" fails the test at
		// that command.
		foreach (string command in commands)
			Assert.StartsWith ("scene", Host.Run (command));
	}

	protected static T Find<T> () where T : Object { return Object.FindObjectOfType<T> (); }

	protected static GameObject Car { get { return GameObject.FindWithTag ("Players"); } }

	/// <summary>
	/// Fails unless exactly one object in the row is active; gives that object's name.
	/// </summary>
	protected static string Shown (GameObject[] row) { return Assert.Single (row, o => o.activeSelf).name; }

	protected static void NoAds (Action action) {
		// The new manager drops any ad already loaded, and while the variable is set its requests
		// load none; finally clears the variable even if the action throws.
		Environment.SetEnvironmentVariable ("NO_ADS", "1");
		AdmobManager.instance = new AdmobManager ();
		try {
			action ();
		} finally {
			Environment.SetEnvironmentVariable ("NO_ADS", null);
		}
	}

	/// <summary>tilt and Steer each set their own flag and clear the other, Buttons clears both.</summary>
	protected static void SteeringFlagsFollow (string type) {
		// Read once, after the base constructor has replaced the instance.
		RCC_Settings settings = RCC_Settings.instance;
		Run ("click " + type + ".tilt");
		Assert.True (settings.useAccelerometerForSteering);
		Assert.False (settings.useSteeringWheelForSteering);
		Run ("click " + type + ".Steer");
		Assert.True (settings.useSteeringWheelForSteering);
		Assert.False (settings.useAccelerometerForSteering);
		Run ("click " + type + ".Buttons");
		Assert.False (settings.useSteeringWheelForSteering);
		Assert.False (settings.useAccelerometerForSteering);
	}
}

public class GarageTests : SceneTest {
	static garaje Garage { get { return Find<garaje> (); } }

	[Fact]
	public void LoadingImageGivesWayToTheMainMenuAfterSixSeconds () {
		// 5.9 seconds is 295 frames, too early for the menu; 300 frames bring it.
		Run ("wait 5.9");
		Assert.True (Garage.loadingImage.activeSelf);
		Assert.False (Garage.mainMenu.activeSelf);
		Run ("wait 0.1");
		Assert.True (Garage.mainMenu.activeSelf);
		Assert.False (Garage.loadingImage.activeSelf);
	}

	[Fact]
	public void PlayBackSettingAndCrossSwitchThePanels () {
		Run ("click garaje.Play");
		Assert.True (Garage.levelselection.activeSelf);
		Assert.False (Garage.mainMenu.activeSelf);
		Run ("click garaje.Back");
		Assert.False (Garage.levelselection.activeSelf);
		Assert.True (Garage.mainMenu.activeSelf);
		Run ("click garaje.Setting");
		Assert.True (Garage.settingPanel.activeSelf);
		Run ("click garaje.cross");
		Assert.False (Garage.settingPanel.activeSelf);
	}

	[Fact]
	public void LeftAndRightWrapBothWaysShowingOneVehicle () {
		Run ("click garaje.left");
		// Left from Vehicle0 wraps to Vehicle5; right twice then goes 5, 0, 1, and selectcar
		// follows each step.
		Assert.Equal ("Vehicle5", Shown (Garage.targets));
		Assert.Equal (5, PlayerPrefs.GetInt ("selectcar"));
		Run ("click garaje.right", "click garaje.right");
		Assert.Equal ("Vehicle1", Shown (Garage.targets));
		Assert.Equal (1, PlayerPrefs.GetInt ("selectcar"));
	}

	[Fact]
	public void ASeventhVehicleIsShownAndHiddenLikeTheOthers () {
		GameObject seventh = new GameObject ("Vehicle6") { tag = "Players" };
		seventh.SetActive (false);
		// The seventh vehicle is added after the scene is built, so the wrap must follow the
		// array's length: left from 0 reaches Vehicle6.
		Garage.targets = [.. Garage.targets, seventh];
		Run ("click garaje.left");
		Assert.Equal ("Vehicle6", Shown (Garage.targets));
		Run ("click garaje.right");
		Assert.Equal ("Vehicle0", Shown (Garage.targets));
	}

	[Fact]
	public void LockedVehicleShowsBuyAndItsSpecOwnedOneShowsNext () {
		Run ("click garaje.right", "wait 0.2");
		Assert.True (Garage.buyButton.activeSelf);
		Assert.False (Garage.NextButton.activeSelf);
		Assert.Equal ("Spec1", Shown (Garage.specificationAll));
		// Ownership is set without a click, and the buttons swap within 0.2 seconds, so they
		// follow the key from frame to frame.
		PlayerPrefs.SetInt ("second", 1);
		Run ("wait 0.2");
		Assert.True (Garage.NextButton.activeSelf);
		Assert.False (Garage.buyButton.activeSelf);
		Assert.DoesNotContain (Garage.specificationAll, s => s.activeSelf);
	}

	[Theory]
	[InlineData (1, "second", 10000)]
	[InlineData (2, "third", 15000)]
	[InlineData (3, "four", 20000)]
	[InlineData (4, "five", 25000)]
	[InlineData (5, "six", 30000)]
	public void BuyTakesThePriceOrShowsNotEnoughUntilCancel (int vehicle, string owned, int price) {
		// One coin short shows the panel and leaves the key 0; the exact price buys and leaves 0
		// cash. Prices run from 10000 to 30000 in steps of 5000 for vehicles 1 to 5.
		PlayerPrefs.SetInt ("cash", price - 1);
		for (int n = 0; n < vehicle; n++)
			Run ("click garaje.right");
		Run ("click garaje.Buy");
		Assert.True (Garage.enoughCoinsPanel.activeSelf);
		Assert.False (Garage.levelselection.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt (owned));
		Run ("click garaje.Cancel");
		Assert.False (Garage.enoughCoinsPanel.activeSelf);
		Assert.True (Garage.levelselection.activeSelf);
		PlayerPrefs.SetInt ("cash", price);
		Run ("wait 0.02", "click garaje.Buy");
		Assert.Equal (1, PlayerPrefs.GetInt (owned));
		Assert.Equal (0, PlayerPrefs.GetInt ("cash"));
	}

	[Fact]
	public void SelectCarOpensTheLevelSelection () {
		Run ("click garaje.right", "click garaje.Select_Car");
		Assert.True (Garage.levelselection.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("selectedcar"));
	}

	[Fact]
	public void PlayNextShowsTheReadyAdThenLoadsTheDrive () {
		Run ("click garaje.PlayNext");
		Assert.True (Garage.loadingPanel.activeSelf);
		// The ready ad is shown and used up, and the drive loads between 1.5 and 1.6 seconds after
		// the click.
		Run ("wait 1.5");
		Assert.False (AdmobManager.instance.IsInterstitialReady ());
		Assert.Equal (0, Application.loadedLevel);
		Run ("wait 0.1");
		Assert.Equal (1, Application.loadedLevel);
	}

	[Fact]
	public void PlayNextWithNoAdLoadsTheDriveWithTheChosenVehicleAtOnce () {
		NoAds (() => Run ("click garaje.right", "click garaje.right", "click garaje.PlayNext"));
		Assert.Equal (1, Application.loadedLevel);
		// Vehicle index 2, reached by two right clicks, appears in the drive as Car2 and Camera2.
		Assert.Equal ("Car2", Shown (Find<VehiclePosition> ().cars));
		Assert.Equal ("Camera2", Shown (Find<VehiclePosition> ().CameraChange));
	}

	[Fact]
	public void SoundTogglesThePauseAndItsIcons () {
		Run ("click garaje.Sound");
		// The first click leaves sound playing and stores 1; the second pauses it and stores 0.
		Assert.False (AudioListener.pause);
		Assert.True (Garage.soundOff.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("sound"));
		Run ("click garaje.Sound");
		Assert.True (AudioListener.pause);
		Assert.True (Garage.soundOn.activeSelf);
		Assert.False (Garage.soundOff.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("sound"));
	}

	[Fact]
	public void EscapeTogglesTheQuitPanelNoClosesItAndYesQuits () {
		Run ("key Escape");
		Assert.True (Garage.quitPanel.activeSelf);
		Run ("key Escape");
		Assert.False (Garage.quitPanel.activeSelf);
		Run ("key Escape", "click garaje.No");
		Assert.False (Garage.quitPanel.activeSelf);
		Run ("key Escape");
		Assert.True (Garage.quitPanel.activeSelf);
		Run ("click garaje.Yes");
		Assert.True (Engine.quitting);
	}

	[Fact]
	public void RateAndMoreOpenTheirStorePages () {
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter ();
		// OpenURL prints the address, so the console is captured around the clicks and restored
		// before the checks.
		Console.SetOut (printed);
		Run ("click garaje.rate", "click garaje.More");
		Console.SetOut (console);
		Assert.Contains ("open https://play.google.com/store/apps/details?id=", printed.ToString ());
		Assert.Contains ("open https://play.google.com/store/apps/developer?id=", printed.ToString ());
	}

	[Fact]
	public void SteeringButtonsSetTheFlags () {
		SteeringFlagsFollow ("garaje");
	}

	[Fact]
	public void CameraOrbitsOnADragAndWhenIdleAndZoomEasesInAndOut () {
		Transform camera = Find<Camera> ().transform;
		Vector3 before = camera.position;
		Run ("drag -40 0");
		// A drag of 40 to the left turns the camera about 3.4 degrees one way, and an idle second
		// about 20 degrees the same way, while the camera keeps its distance of sqrt (40) from
		// Vehicle0 at the origin; each Zoom eases the field of view over 5 seconds, to about 38.5
		// and then back to about 59.5.
		Assert.Equal (-3.4, Turned (before, camera.position), 1);
		before = camera.position;
		Run ("wait 1");
		Assert.Equal (-20, Turned (before, camera.position), 1);
		Assert.Equal (Math.Sqrt (40), Vector3.Distance (camera.position, Car.transform.position), 3);
		Run ("click rotateCar.Zoom", "wait 5");
		Assert.InRange (Find<Camera> ().fieldOfView, 38.45f, 38.5f);
		Run ("click rotateCar.Zoom", "wait 5");
		Assert.InRange (Find<Camera> ().fieldOfView, 59.5f, 59.55f);
	}

	/// <summary>The degrees that the camera turned about the vertical axis through the vehicle.</summary>
	static double Turned (Vector3 a, Vector3 b) {
		// Atan2 of the y part of a × b over the x-z dot product gives the signed angle about the
		// vertical, with heights ignored. A turn of θ about Vector3.up takes (0, 0, -6) to (-6 sin
		// θ, 0, -6 cos θ), which gives 36 sin θ over 36 cos θ, so θ.
		return Math.Atan2 (a.z * b.x - a.x * b.z, a.x * b.x + a.z * b.z) * 180 / Math.PI;
	}
}
