// The drive's jobs, on scene 1 as the example builds it, through the example's commands.
using UnityEngine;
using Xunit;

public class DriveTests : SceneTest {
	public DriveTests () {
		// The base constructor has already built and started the garage; this loads the drive
		// directly, and the single frame of "wait 0.02" runs its Start methods before each test.
		Engine.Load (1);
		Run ("wait 0.02");
	}

	static GameController Game { get { return Find<GameController> (); } }
	static VehiclePosition Vehicles { get { return Find<VehiclePosition> (); } }
	/// <summary>
	/// Throws if no car is active or the active one has no controller.
	/// </summary>
	static bool EngineOn { get { return Car.GetComponent<RCC_CarControllerV3> ().engineOn; } }

	static void RunOutOfFuel () {
		// Sets the static to nearly empty; the single frame after it is the point the tests below
		// count from.
		GameController.newhealth = 0.01f;
		Run ("wait 0.02");
	}

	[Fact]
	public void EmptyTankPaysOnceStopsTheEngineThenShowsTheTimePanelAndTheButtons () {
		Run ("wait 6");
		// After 300 more frames the fill has dropped to 0.928.
		Assert.Equal (0.928, Game.healthImage.fillAmount, 3);
		RunOutOfFuel ();
		Assert.Equal (500, PlayerPrefs.GetInt ("cash"));
		Assert.False (Game.controPanel.activeSelf);
		Assert.True (EngineOn);
		// Frames after emptying: at 50 the engine is off, at 100 the time panel is up, at 285 the
		// buttons are still hidden and at 295 they show, so they come between 5.7 and 5.9 seconds;
		// the cash stays 500, paid once.
		Run ("wait 1");
		Assert.False (EngineOn);
		Assert.False (Game.timePanel.activeSelf);
		Run ("wait 1");
		Assert.True (Game.timePanel.activeSelf);
		Run ("wait 3.7");
		Assert.False (Game.continueButton.activeSelf);
		Run ("wait 0.2");
		Assert.True (Game.continueButton.activeSelf);
		Assert.True (Game.homeButton.activeSelf);
		Assert.Equal (500, PlayerPrefs.GetInt ("cash"));
	}

	[Fact]
	public void ContinueRefuelsAfterTheAdOrAtOnceWithoutOne () {
		RunOutOfFuel ();
		// With the ad ready, Continue counts 1 and the engine comes back between 2.9 and 3.0
		// seconds after the click; with NO_ADS the fresh manager never loads an ad, so the second
		// Continue refuels at once.
		Run ("wait 2", "click GameController.Continue");
		Assert.False (Game.timePanel.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt ("counter"));
		Run ("wait 2.9");
		Assert.False (EngineOn);
		Run ("wait 0.1");
		Assert.True (EngineOn);
		Assert.False (Game.LoadingPabel.activeSelf);
		Assert.True (Game.controPanel.activeSelf);
		Assert.Equal (0, Game.refillImage.fillAmount);
		Run ("wait 0.02");
		Assert.Equal (1, Game.healthImage.fillAmount, 2);
		RunOutOfFuel ();
		Run ("wait 2");
		NoAds (() => Run ("click GameController.Continue"));
		Assert.True (EngineOn);
		Assert.False (Game.timePanel.activeSelf);
		Assert.Equal (2, PlayerPrefs.GetInt ("counter"));
	}

	[Theory]
	[InlineData ("rateFuel", 0)]
	[InlineData ("Norate", 5)]
	public void AtACountOfExactlyFiveTheRatePromptPaysAndShowsTheTimePanel (string choice, int counterAfter) {
		PlayerPrefs.SetInt ("counter", 5);
		RunOutOfFuel ();
		// At exactly five the prompt holds the payment back: cash stays 0 until a choice, then
		// rateFuel sets the counter to 0 and Norate leaves it at 5.
		Assert.True (Game.CounterPanel.activeSelf);
		Assert.Equal (0, PlayerPrefs.GetInt ("cash"));
		Run ("click GameController." + choice);
		Assert.False (Game.CounterPanel.activeSelf);
		Assert.True (Game.timePanel.activeSelf);
		Assert.Equal (500, PlayerPrefs.GetInt ("cash"));
		Assert.Equal (counterAfter, PlayerPrefs.GetInt ("counter"));
	}

	[Fact]
	public void ACountAboveFiveTakesThePlainEmptyTankPath () {
		PlayerPrefs.SetInt ("counter", 6);
		RunOutOfFuel ();
		Assert.False (Game.CounterPanel.activeSelf);
		Assert.Equal (500, PlayerPrefs.GetInt ("cash"));
	}

	[Fact]
	public void PauseStopsTheFuelAndResumeRestartsIt () {
		Run ("click GameController.Pause");
		// At a time scale of 0 each frame's deltaTime is 0, so 50 frames leave the fuel exactly
		// where it was.
		Assert.Equal (0, Time.timeScale);
		Assert.True (Game.pausePanel.activeSelf);
		Assert.False (Game.controPanel.activeSelf);
		float fuel = Game.healthImage.fillAmount;
		Run ("wait 1");
		Assert.Equal (fuel, Game.healthImage.fillAmount);
		Run ("click GameController.Resume");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Game.pausePanel.activeSelf);
		Assert.True (Game.controPanel.activeSelf);
	}

	[Fact]
	public void LoadingadHidesTheLoadingPanelAfterThreeSecondsOfGameTime () {
		// The five paused seconds add nothing to the engine clock, so after resuming the panel is
		// still up at 2.9 seconds and gone at 3.0.
		Run ("click GameController.loadingad", "click GameController.Pause", "wait 5", "click GameController.Resume", "wait 2.9");
		Assert.True (Game.LoadingPabel.activeSelf);
		Run ("wait 0.1");
		Assert.False (Game.LoadingPabel.activeSelf);
	}

	[Fact]
	public void EscapeTakesTheQuitPanelThenPauseThenTheGarage () {
		Run ("key Escape");
		// The first Escape leaves the quit panel hidden; only the second opens it, with time
		// stopped.
		Assert.False (Game.quitPanel.activeSelf);
		Run ("key Escape");
		Assert.True (Game.quitPanel.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Run ("click GameController.No");
		Assert.False (Game.quitPanel.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Run ("click GameController.Pause", "key Escape");
		Assert.False (Game.pausePanel.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Run ("click VehiclePosition.GarageOpen", "key Escape");
		Assert.False (Vehicles.GaragePanel.activeSelf);
		Assert.False (Vehicles.mygarage);
		Assert.Equal (1, Time.timeScale);
		Run ("click GameController.yes");
		Assert.True (Engine.quitting);
	}

	[Fact]
	public void HomeGarageHomeAndRestartLoadTheirScenes () {
		Run ("click GameController.GargeHome");
		// The pending load ran at the end of the click's frame; Engine.Load (1) then rebuilds the
		// drive for the next check.
		Assert.Equal (0, Application.loadedLevel);
		Assert.Equal (1, PlayerPrefs.GetInt ("garage"));
		Engine.Load (1);
		Run ("click GameController.Home");
		Assert.Equal (0, Application.loadedLevel);
		Engine.Load (1);
		Run ("click GameController.Pause", "click GameController.Restart");
		Assert.Equal (1, Application.loadedLevel);
		Assert.False (Game.pausePanel.activeSelf);
		Assert.Equal (1, Time.timeScale);
	}

	[Theory]
	[InlineData (1)]
	[InlineData (2)]
	[InlineData (3)]
	[InlineData (4)]
	[InlineData (5)]
	public void GarageOpenPausesAndPlayerNSwapsTheVehicleInPlace (int n) {
		Run ("drive 5", "click VehiclePosition.reset_car", "click VehiclePosition.GarageOpen");
		Assert.Equal (0, Time.timeScale);
		Assert.True (Vehicles.GaragePanel.activeSelf);
		Run ("click VehiclePosition.Player" + n);
		Assert.Equal ("Car" + (n - 1), Shown (Vehicles.cars));
		Assert.Equal ("Camera" + (n - 1), Shown (Vehicles.CameraChange));
		// Car0 starts at the origin: drive 5 sets z to 5, and reset_car lifts it 3 and turns it 10
		// degrees, so the chosen car takes that exact place and heading.
		Assert.Equal (new Vector3 (0, 3, 5), Car.transform.position);
		Assert.Equal (10, Car.transform.eulerAngles.y, 3);
		Assert.Equal (n - 1, PlayerPrefs.GetInt ("selectcar"));
		Run ("wait 1");
		Assert.False (Vehicles.GaragePanel.activeSelf);
	}

	[Fact]
	public void DrivingTenKilometresUnlocksTheFirstVehicle () {
		Run ("drive 4000", "drive 6000");
		// 10000 units of travel, divided by 1000 in the odometer, make 10 km.
		Assert.Equal (10, Vehicles.km.storeValue, 3);
		Run ("click VehiclePosition.Buy", "wait 0.02");
		Assert.False (Vehicles.buttonsLocks [0].activeSelf);
		Assert.True (Vehicles.buttonsNew [0].interactable);
		Assert.True (Vehicles.buttonsLocks [1].activeSelf);
	}

	[Theory]
	[InlineData ("Buy", 10, "two", 0)]
	[InlineData ("Buy2", 20, "three", 1)]
	[InlineData ("Buy3", 30, "four", 2)]
	[InlineData ("Buy4", 40, "five", 3)]
	public void EachBuyUnlocksAtItsDistanceElseFlashesNotEnough (string buy, float km, string unlocked, int button) {
		// At 0.01 km short the panel flashes for under a second and the key stays 0; at the exact
		// distance the matching button unlocks.
		Vehicles.km.storeValue = km - 0.01f;
		Run ("click VehiclePosition." + buy);
		Assert.True (Vehicles.enoughCoinsPanel.activeSelf);
		Run ("wait 1");
		Assert.False (Vehicles.enoughCoinsPanel.activeSelf);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0, PlayerPrefs.GetInt (unlocked));
		Vehicles.km.storeValue = km;
		Run ("click VehiclePosition." + buy, "wait 0.02");
		Assert.False (Vehicles.buttonsLocks [button].activeSelf);
		Assert.True (Vehicles.buttonsNew [button].interactable);
	}

	[Fact]
	public void TheNotEnoughFlashPausesAgainOnlyIfTheGarageIsStillOpen () {
		Run ("click VehiclePosition.GarageOpen", "click VehiclePosition.Buy", "wait 1");
		// While the garage is open the flash ends with time stopped again; after Player1 has
		// closed the garage, it ends at a scale of 1.
		Assert.Equal (0, Time.timeScale);
		Run ("click VehiclePosition.Buy", "click VehiclePosition.Player1", "wait 1");
		Assert.Equal (1, Time.timeScale);
		Assert.False (Vehicles.GaragePanel.activeSelf);
	}

	[Fact]
	public void ACrashWithTheCarShowsTheEndPanelAndRespawnsIt () {
		Run ("drive 5", "hit Spawn");
		// A hit from Spawn shows nothing; after one from Car0 the car is frozen, back at the spawn
		// within 1 second, and the panel gone within 2.
		Assert.False (Vehicles.PanelEnd.activeSelf);
		Run ("hit Car0");
		Assert.True (Vehicles.PanelEnd.activeSelf);
		Assert.Equal (RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation, Car.GetComponent<Rigidbody> ().constraints);
		Run ("wait 1");
		Assert.Equal (Vehicles.reSpawn.position, Car.transform.position);
		Assert.Equal (RigidbodyConstraints.None, Car.GetComponent<Rigidbody> ().constraints);
		Run ("wait 1");
		Assert.False (Vehicles.PanelEnd.activeSelf);
	}

	[Fact]
	public void ResetCarLiftsTheCarThreeUnitsAndTurnsItTenDegrees () {
		Run ("click VehiclePosition.reset_car", "click VehiclePosition.reset_car");
		// Two resets: height 0, 3, 6 and heading 0, 10, 20.
		Assert.Equal (6, Car.transform.position.y);
		Assert.Equal (20, Car.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void SteeringButtonsSetTheFlags () {
		SteeringFlagsFollow ("GameController");
	}
}
