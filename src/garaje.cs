/*
 * Runs the menu scene: a loading screen, the main menu, settings, quitting, and browsing and
 * buying cars. Start shows the loading image for 6 s, resets both selection keys to 0 and requests
 * ads. left and right cycle i through targets and store it in "selectcar", which VehiclePosition
 * reads in the next scene. Every tenth frame, change() shows the buy button and a specification
 * panel for a locked car. Buy spends the "cash" pref to set unlock keys. PlayNext leaves the
 * scene, through an interstitial when one is ready.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class garaje : MonoBehaviour {
	/// <summary>
	/// Tracks whether the next Escape press opens the quit panel (true) or closes it (false); No
	/// resets it so both paths stay in step.
	/// </summary>
	bool isQuit = true;
	public Text coinText;
	public GameObject levelselection;
	public GameObject buyButton;
	public GameObject NextButton;
	public GameObject settingimages ;
	public GameObject soundOn;
	public GameObject loadingImage;
	public GameObject soundOff;
	public GameObject mainMenu;
	public GameObject quitPanel;
	public GameObject enoughCoinsPanel;
	public GameObject settingPanel;
	public GameObject loadingPanel;

	public GameObject[] targets;
	public GameObject[] specificationAll;
	public AudioClip AudioButtonClick;
	private AudioSource mAudioSource;
	/// <summary>
	/// Index of the car currently shown in targets; left and right keep it within 0 to
	/// targets.Length - 1.
	/// </summary>
	public int i ;
	/// <summary>
	/// change() reads this before copying i into it, and Buy reads it to choose the price.
	/// </summary>
	private int selectedCarIndex;
	public int CoinsCash;

	void Awake(){
		// Keeps the device screen from dimming while this scene runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start () {
		// Resets the time scale in case an earlier scene left it at 0; the 6 s Invoke and later
		// waits all depend on scaled time.
		Time.timeScale = 1.0f;
		loadingImage.SetActive (true);
		Invoke ("loadingmain", 6f);
		mAudioSource = GetComponent<AudioSource>();
		selectedCarIndex = 0;
		i = 0;
		// Every visit to this scene starts the selection back at car 0.
		PlayerPrefs.SetInt ("selectedcar", 0);
		PlayerPrefs.SetInt ("selectcar", 0);
		AdmobManager.instance.RequestBanner();
		AdmobManager.instance.RequestInterstitial (false);
	}

	void PlayAudio(AudioClip audioClip)
	{
		// A clip that is not assigned evaluates to false, so the click sound is simply skipped.
		if (audioClip)
		{
			mAudioSource.PlayOneShot (audioClip);
		}
	}





	public void loadingmain(){
		mainMenu.SetActive (true);
		loadingImage.SetActive (false);
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {

			if (isQuit) {
				quitPanel.SetActive (true);
				print ("in quit");
				isQuit = false;
			} else {
				isQuit = true;
				quitPanel.SetActive (false);
			}
		}
		// The cash is cached every frame; Buy compares against this copy but subtracts from a
		// fresh read of the pref.
		CoinsCash = PlayerPrefs.GetInt ("cash");
		// With interval 10, change() runs on frames 0, 10, 20 and so on rather than on every
		// frame.
		if (Time.frameCount % interval == 0) {
			change ();
		}
		if (PlayerPrefs.GetInt ("unlockallbikes") == 1) {
			print ("o yes unlock All Bikes");
		}
	}

	int interval = 10;
	public void Select_Car(){
		levelselection.SetActive (true);
		// Writes "selectedcar", which is a separate key from the "selectcar" that left and right
		// update.
		PlayerPrefs.SetInt ("selectedcar", i);
	}

	public void Cancel(){
		
		enoughCoinsPanel.SetActive (false);
		levelselection.SetActive (true);
	}

	/// <summary>
	/// Steps back with wraparound: from 0 with six targets, i becomes 5.
	/// </summary>
	public void left(){
		if (i>0) {
			i--;
		} else {
			i = targets.Length-1;
		}
		// Saved right away so the next scene activates the same car.
		PlayerPrefs.SetInt ("selectcar",i);
		selectedCarIndex = i;
		print ("seleted bike number is" + i);
		// Shows the vehicle at i and hides every other entry of targets.
		for (int a = 0; a < targets.Length; a++) {
			if (a == i)
				targets [i].SetActive (true);
			else
				targets [a].SetActive (false);
		}
	}

	public void right(){
		// Steps forward with wraparound: at the last index, i returns to 0.
		if (i < targets.Length-1) {
			i++;

		} else {
			i = 0 ;
		}
		PlayerPrefs.SetInt ("selectcar",i);
		selectedCarIndex = i;
		print ("seleted car number is" + i);
		for (int a = 0; a < targets.Length; a++) {
			if (a == i)
				targets [i].SetActive (true);
			else
				targets [a].SetActive (false);
		}
	}


	/// <summary>
	/// For car k from 1 to 6 that is still locked (its key reads 0, which is also the result when
	/// the key was never set), it hides Next, shows Buy and shows specificationAll[k - 1]. An owned
	/// car, and car 0, hide every panel and show Next. Cases 7 and 8, and any other index, change
	/// nothing.
	/// </summary>
	public void change(){

		// The switch uses the index stored on the previous call, or by left and right. The copy of
		// i at the end only affects the next call.
		switch (selectedCarIndex) {
		case 0:

			specificationAll [0].SetActive (false);
			specificationAll [1].SetActive (false);
			specificationAll [2].SetActive (false);
			specificationAll [3].SetActive (false);
			specificationAll [4].SetActive (false);
			specificationAll [5].SetActive (false);
			NextButton.SetActive (true);
			buyButton.SetActive (false);
			break;
		case 1:
			{

				print ("in switch");
				// "four" and "five" are also the keys that VehiclePosition.Update checks to unlock
				// its garage buttons.
				if (PlayerPrefs.GetInt ("second") == 0) {
					NextButton.SetActive (false);
					buyButton.SetActive (true);
					specificationAll [0].SetActive (true);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				} else {

					NextButton.SetActive (true);
					buyButton.SetActive (false);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				}
			
				break;
			}
		case 2:
			{
				if (PlayerPrefs.GetInt ("third") == 0) {
					NextButton.SetActive (false);
					buyButton.SetActive (true);
					specificationAll [1].SetActive (true);
					specificationAll [0].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				} else {

					NextButton.SetActive (true);
					buyButton.SetActive (false);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				}
				break;
			}
		case 3:
			{
				if (PlayerPrefs.GetInt ("four") == 0) {
					NextButton.SetActive (false);
					buyButton.SetActive (true);
					specificationAll [2].SetActive (true);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				} else {

					NextButton.SetActive (true);
					buyButton.SetActive (false);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				}
				break;
			}
		case 4:
			{
				if (PlayerPrefs.GetInt ("five") == 0) {
					NextButton.SetActive (false);
					buyButton.SetActive (true);
					specificationAll [3].SetActive (true);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				} else {

					NextButton.SetActive (true);
					buyButton.SetActive (false);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				}
				break;
			}
		case 5:
			{
				if (PlayerPrefs.GetInt ("six") == 0) {
					NextButton.SetActive (false);
					buyButton.SetActive (true);
					specificationAll [4].SetActive (true);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [5].SetActive (false);
				} else {

					NextButton.SetActive (true);
					buyButton.SetActive (false);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				}
				break;
			}
		case 6:
			{
				if (PlayerPrefs.GetInt ("seven") == 0) {
					NextButton.SetActive (false);
					buyButton.SetActive (true);
					specificationAll [5].SetActive (true);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
				} else {

					NextButton.SetActive (true);
					buyButton.SetActive (false);
					specificationAll [0].SetActive (false);
					specificationAll [1].SetActive (false);
					specificationAll [2].SetActive (false);
					specificationAll [3].SetActive (false);
					specificationAll [4].SetActive (false);
					specificationAll [5].SetActive (false);
				}
				break;
			}
		case 7:
			{

				break;
			}
		case 8:
			{

				break;
			}
		}
		// Makes the next call, and Buy, use the car currently shown.
		selectedCarIndex = i;
	}
	public void Play(){
		mainMenu.SetActive (false);
		levelselection.SetActive (true);
	}

	public void Yes(){
		Application.Quit();


	}


	public void Loadingscene()
	{
		Application.LoadLevel(1);

	}
	public void No(){
		isQuit = true;
		quitPanel.SetActive (false);


	}
	public void rate(){
		PlayAudio (AudioButtonClick);
		Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.app");
	}
	public void More(){
		PlayAudio (AudioButtonClick);
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Example+Studio");
	}
	public void Back(){
		mainMenu.SetActive (true);
		levelselection.SetActive (false);
	}


	/// <summary>
	/// If an interstitial is ready, the ad path ends by loading scene 1. Otherwise the scene after
	/// the current one in the build order loads at once.
	/// </summary>
	public void PlayNext(){
		PlayAudio (AudioButtonClick);
		if (AdmobManager.instance.IsInterstitialReady ()) {
			show_admob ();
		} else {
			mainMenu.SetActive (false);
			loadingImage.SetActive (true);
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
	void show_admob() {
		StartCoroutine( wait_advert());
	}

	/// <summary>
	/// Timeline: the loading panel shows, after 1 s the interstitial is shown, and after another
	/// 0.3 s wait plus the 0.3 s Invoke, scene 1 loads, about 0.6 s after the ad call.
	/// </summary>
	IEnumerator wait_advert() 
	{	loadingPanel.SetActive (true);

		yield return new WaitForSeconds(1f);

		AdmobManager.instance.ShowInterstitial ();
		yield return new WaitForSeconds(0.3f);
		Invoke("Loadingscene", 0.3f);
	}

	public void Sound(){
		// A missing "sound" key reads as 0, so the first press unpauses audio and stores 1.
		// AudioListener.pause stops or resumes all audio in the game.
		if (PlayerPrefs.GetInt ("sound") == 1) {
			AudioListener.pause = true;
			soundOff.SetActive (false);
			soundOn.SetActive (true);
			PlayerPrefs.SetInt ("sound", 0);
			PlayerPrefs.Save ();
		} else {
			AudioListener.pause = false;
			soundOff.SetActive (true);
			soundOn.SetActive (false);
			PlayerPrefs.SetInt ("sound", 1);
			PlayerPrefs.Save ();
		}
	}

	public void Setting(){
		settingPanel.SetActive (true);
	}
	public void cross(){
		settingPanel.SetActive (false);
	}

	/// <summary>
	/// Steer, Buttons and tilt each set both steering flags, so at most one mode is on; Buttons
	/// turns both off.
	/// </summary>
	public void Steer(){
		RCC_Settings.instance.useSteeringWheelForSteering = true;
		RCC_Settings.instance.useAccelerometerForSteering = false;
	}
	public void Buttons(){
		RCC_Settings.instance.useSteeringWheelForSteering = false;
		RCC_Settings.instance.useAccelerometerForSteering = false;
	}
	public void tilt(){
		RCC_Settings.instance.useAccelerometerForSteering = true;
		RCC_Settings.instance.useSteeringWheelForSteering = false;
	}


	/// <summary>
	/// Only runs for a car whose key is still 0. An owned car falls through to the empty else.
	/// Prices rise by 5000 per index, from 10000 for car 1 to 35000 for car 6.
	/// </summary>
	public void Buy(){
		if (selectedCarIndex == 0) {
			print ("Buy1");

		} else if (selectedCarIndex == 1 && PlayerPrefs.GetInt ("second") == 0) {
			// For example, with 12000 cash and car 1, "second" becomes 1 and cash drops to 2000.
			// With 9000, the coins panel replaces level selection until Cancel restores it.
			if (CoinsCash >= 10000) {
				PlayerPrefs.SetInt ("second", 1);
				// Only the car 1 and car 2 branches call Save to write the prefs to disk right
				// away.
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 10000);
				PlayerPrefs.Save ();
			} else {


				enoughCoinsPanel.SetActive (true);
				levelselection.SetActive (false);
			}
			print ("Buy2");
		} else if (selectedCarIndex == 2 && PlayerPrefs.GetInt ("third") == 0) {
			if (CoinsCash >= 15000) {
				PlayerPrefs.SetInt ("third", 1);
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 15000);
				PlayerPrefs.Save ();
			} else {


				enoughCoinsPanel.SetActive (true);
				levelselection.SetActive (false);
			}

		} else if (selectedCarIndex == 3 && PlayerPrefs.GetInt ("four") == 0) {
			if(CoinsCash >= 20000){
			PlayerPrefs.SetInt ("four", 1);
			PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 20000);
				print ("Buy4");
			}else {
				enoughCoinsPanel.SetActive (true);
				levelselection.SetActive (false);
			}

		} else if (selectedCarIndex == 4 && PlayerPrefs.GetInt ("five") == 0) {
			if(CoinsCash >= 25000){
				PlayerPrefs.SetInt ("five", 1);
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 25000);
				print ("Buy5");
			}else{

				enoughCoinsPanel.SetActive (true);
				levelselection.SetActive (false);
			}
		} else if (selectedCarIndex == 5 && PlayerPrefs.GetInt ("six") == 0) {
			if (CoinsCash >= 30000) {
				PlayerPrefs.SetInt ("six", 1);
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 30000);
				print ("Buy6");
			} else {
				enoughCoinsPanel.SetActive (true);
				levelselection.SetActive (false);
			}
		} else if (selectedCarIndex == 6 && PlayerPrefs.GetInt ("seven") == 0) {
			if (CoinsCash >= 35000) {
				PlayerPrefs.SetInt ("seven", 1);
				PlayerPrefs.SetInt ("cash", PlayerPrefs.GetInt ("cash") - 35000);
				print ("Buy6");
				print ("Buy7");
			} else {
				enoughCoinsPanel.SetActive (true);
				levelselection.SetActive (false);
			}		}else if (selectedCarIndex == 7) {
			if (CoinsCash >= 1100) {
				print ("Buy8");
			}
		} else {
		}
	}

}
