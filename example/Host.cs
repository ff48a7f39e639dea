// The engine's host part for the two scenes: builds their objects and fills the scripts' public
// fields, as Unity's scene files would, runs the frames and turns typed commands into key presses,
// mouse drags, button clicks and collisions. What the scene would hold only as art is a blank object.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host {
	/// <summary>
	/// The stored keys that ScreenLine reports; a key shows only once something has set it, and a
	/// key not in this array never shows, even when stored.
	/// </summary>
	static readonly string[] prefKeys = { "cash", "selectcar", "selectedcar", "second", "third", "four", "five", "six", "seven", "two", "three", "counter", "sound", "garage" };

	/// <summary>
	/// Reads until input ends or Engine.quitting is set, testing the flag before each read. Only
	/// format, argument and index errors are caught, so a bad number, an unknown key name or a drag
	/// with one coordinate prints an error line and the loop goes on; any other exception ends the
	/// program.
	/// </summary>
	public static void Main () {
		Start ();
		Console.WriteLine (ScreenLine ());
		string line;
		while (!Engine.quitting && (line = Console.ReadLine ()) != null)
			if (line.Trim () != "")
				try {
					Console.WriteLine (Run (line));
				} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
					Console.WriteLine ("error: " + e.Message);
				}
	}

	/// <summary>Registers both scenes, loads the garage and runs its first frame.</summary>
	public static void Start () {
		// Both builders must be registered before Load, which looks the index up in the dictionary
		// and throws for an index that is not registered.
		Engine.Register (0, Garage);
		Engine.Register (1, Drive);
		Engine.Load (0);
		// Load only runs Awake; this frame runs Start and the first Update, so the first printed
		// line already shows their effect.
		Engine.Frame ();
	}

	/// <summary>Runs one command; returns the screen line, or the error.</summary>
	public static string Run (string line) {
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words [1] : "";
		switch (words [0]) {
		case "wait":
			// Runs one frame fewer than the count, because the frame at the end of Run makes up
			// the last: "wait 1" gives 1 / 0.02 = 50 frames in all, and "wait 0.02" or "wait 0"
			// gives just the closing one. Frames are counted on the unscaled frame time, so at a
			// time scale of 0 they still run.
			for (int n = (int)Math.Round (Number (arg) / Engine.FrameTime); n > 1; n--)
				Engine.Frame ();
			break;
		case "key":
			Input.keyDown = Enum.Parse<KeyCode> (arg);
			break;
		case "click":
			string[] parts = arg.Split ('.');
			// The type is looked up by its full name in the assembly that holds garaje, and the
			// first active object of that type is the target; GetMethod with no binding flags
			// finds only a public method with no parameters.
			Type type = typeof (garaje).Assembly.GetType (parts [0]);
			Object target = type == null ? null : Object.FindObjectOfType (type);
			if (parts.Length != 2 || target == null || type.GetMethod (parts [1], Type.EmptyTypes) == null)
				return "error: no " + arg + " in this scene";
			Engine.Call (target, parts [1]);
			break;
		case "drag":
			Vector3 move = new Vector3 (Number (arg), Number (words [2]), 0);
			// The first frame holds the button without moving, so GetMouseButtonDown is true
			// there; the second frame sees the move while the button is held, and the closing
			// frame runs with it up. "drag -40 0" moves the mouse by (-40, 0, 0).
			Input.mouseHeld = true;
			Engine.Frame ();
			Input.mousePosition += move;
			Engine.Frame ();
			Input.mouseHeld = false;
			break;
		case "drive":
			GameObject car = GameObject.FindWithTag ("Players");
			RCC_CarControllerV3 controller = car?.GetComponent<RCC_CarControllerV3> ();
			// A missing car gives the same answer as a stopped engine.
			if (controller == null || !controller.engineOn)
				return "the engine is off";
			// No physics: the car jumps straight along its facing, so "drive 5" on an unturned car
			// adds 5 to z.
			car.transform.position += car.transform.rotation * Vector3.forward * Number (arg);
			break;
		case "hit":
			GameObject other = GameObject.Find (arg), obstacle = GameObject.Find ("Obstacle");
			if (other == null || obstacle == null)
				return "error: no " + arg + " or Obstacle in this scene";
			// Only behaviours on the Obstacle object get the message; Find sees only active
			// objects, so an inactive object cannot be named here.
			obstacle.SendMessage ("OnCollisionEnter", new Collision { gameObject = other });
			break;
		default:
			return "error: unknown command " + words [0];
		}
		Engine.Frame ();
		return ScreenLine ();
	}

	/// <summary>
	/// Invariant culture makes "0.5" parse alike on every locale.
	/// </summary>
	static float Number (string text) { return float.Parse (text, CultureInfo.InvariantCulture); }

	/// <summary>The scene, its time scale, what is shown and stored, and the state of the car, the camera and the settings.</summary>
	public static string ScreenLine () {
		GameObject car = GameObject.FindWithTag ("Players");
		RCC_CarControllerV3 controller = car?.GetComponent<RCC_CarControllerV3> ();
		KilometerCount km = Object.FindObjectOfType<KilometerCount> ();
		Camera camera = Object.FindObjectOfType<Camera> ();
		// Shown lists active game objects only, in the order they were made; the car, odometer,
		// camera and engine parts appear only when those objects are found active.
		return FormattableString.Invariant ($"scene {Application.loadedLevel} | timeScale {Time.timeScale} | shown {string.Join (",", Object.FindObjectsOfType (typeof (GameObject)).Select (o => o.name))}")
			+ " | prefs " + string.Join (",", prefKeys.Where (PlayerPrefs.HasKey).Select (k => k + "=" + PlayerPrefs.GetInt (k)))
			+ string.Concat (Object.FindObjectsOfType (typeof (Image)).Select (i => FormattableString.Invariant ($" | {i.name} {((Image)i).fillAmount:F3}")))
			+ (car ? FormattableString.Invariant ($" | car {car.name} {car.transform.position} heading {car.transform.eulerAngles.y:F1}") : "")
			+ (km ? FormattableString.Invariant ($" | km {km.storeValue:F3}") : "")
			+ (camera ? FormattableString.Invariant ($" | camera {camera.transform.position} fov {camera.fieldOfView:F1}") : "")
			+ $" | wheel {RCC_Settings.instance.useSteeringWheelForSteering} | tilt {RCC_Settings.instance.useAccelerometerForSteering}"
			+ (controller ? " | engine " + (controller.engineOn ? "on" : "off") : "")
			+ $" | sound paused {AudioListener.pause}";
	}

	/// <summary>
	/// Inactive unless asked, so panels start hidden; the constructor adds the object to the
	/// engine's list, so it joins the scene being built.
	/// </summary>
	static GameObject Make (string name, bool active = false) {
		GameObject o = new GameObject (name);
		o.SetActive (active);
		return o;
	}

	/// <summary>
	/// Unlike Make, the object starts active, and the component takes the object's name.
	/// </summary>
	static T Add<T> (string name, bool active = true) where T : Component, new() { return Make (name, active).AddComponent<T> (); }

	static GameObject[] Row (string prefix, int count, bool active = false) {
		// Names run from 0: Row ("Car", 6) gives Car0 to Car5.
		return Enumerable.Range (0, count).Select (n => Make (prefix + n, active)).ToArray ();
	}

	/// <summary>Scene 0, the garage menu.</summary>
	static void Garage () {
		garaje g = Add<garaje> ("Garage");
		g.gameObject.AddComponent<AudioSource> ();
		g.AudioButtonClick = new AudioClip ();
		g.coinText = Add<Text> ("CoinText");
		g.mainMenu = Make ("MainMenu");
		g.levelselection = Make ("LevelSelection");
		g.buyButton = Make ("BuyButton");
		g.NextButton = Make ("NextButton");
		g.loadingImage = Make ("LoadingImage");
		g.loadingPanel = Make ("LoadingPanel");
		g.quitPanel = Make ("QuitPanel");
		g.enoughCoinsPanel = Make ("EnoughCoinsPanel");
		g.settingPanel = Make ("SettingPanel");
		g.soundOn = Make ("SoundOn");
		g.soundOff = Make ("SoundOff", true);
		g.targets = Row ("Vehicle", 6);
		foreach (GameObject vehicle in g.targets)
			vehicle.tag = "Players";
		// Only Vehicle0 is active, so it is the one that FindWithTag ("Players") finds.
		g.targets [0].SetActive (true);
		g.specificationAll = Enumerable.Range (1, 6).Select (n => Make ("Spec" + n)).ToArray ();
		rotateCar orbit = Add<rotateCar> ("GarageCamera");
		orbit.gameObject.AddComponent<Camera> ();
		// The orbit object is its own camera, placed sqrt (4 + 36) = sqrt (40) from Vehicle0,
		// which stands at the origin.
		orbit.camera = orbit.gameObject;
		orbit.sensitivity = 0.1f;
		orbit.transform.position = new Vector3 (0, 2, -6);
	}

	/// <summary>Scene 1, the drive.</summary>
	static void Drive () {
		GameController game = Add<GameController> ("Drive");
		VehiclePosition vehicles = Add<VehiclePosition> ("Vehicles");
		game.healthImage = Add<Image> ("Fuel");
		game.refillImage = Add<Image> ("Refill");
		game.pausePanel = Make ("PausePanel");
		game.controPanel = Make ("ControlPanel", true);
		game.timePanel = Make ("TimePanel");
		game.LoadingPabel = Make ("LoadingPanel", true);
		game.quitPanel = Make ("QuitPanel");
		game.continueButton = Make ("ContinueButton");
		game.homeButton = Make ("HomeButton");
		game.CounterPanel = Make ("CounterPanel");
		game.Vc = vehicles;
		// Active, so the hit command can name it; the crash test expects the car back at this
		// point.
		vehicles.reSpawn = Make ("Spawn", true).transform;
		vehicles.reSpawn.position = new Vector3 (20, 0, -30);
		vehicles.GaragePanel = Make ("GaragePanel");
		vehicles.enoughCoinsPanel = Make ("EnoughCoinsPanel");
		vehicles.PanelEnd = Make ("PanelEnd");
		vehicles.cars = Row ("Car", 6);
		// All six cars start inactive, so the drive command and ScreenLine find a car only after a
		// script activates one.
		foreach (GameObject car in vehicles.cars) {
			car.tag = "Players";
			car.AddComponent<Rigidbody> ();
			car.AddComponent<RCC_CarControllerV3> ();
		}
		vehicles.CameraChange = Row ("Camera", 5);
		vehicles.buttonsLocks = Row ("Lock", 4, true);
		vehicles.buttonsNew = Enumerable.Range (0, 4).Select (n => Add<Button> ("New" + n)).ToArray ();
		foreach (Button button in vehicles.buttonsNew)
			button.interactable = false;
		vehicles.km = Add<KilometerCount> ("Odometer");
		Add<hitCar> ("Obstacle").vc = vehicles;
	}
}
