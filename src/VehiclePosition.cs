/*
 * Chooses, moves and unlocks the player's car during play, using PlayerPrefs keys shared with the
 * menu scene. At load, Awake shows the car and camera at the stored "selectcar" index. Each frame,
 * Update finds the object tagged "Players" again and enables the garage buttons whose unlock flags
 * are set. Player1 to Player5 swap cars, placing the new one where the old one stood.
 * FuncForRespawn, RespawnFunc and panelOff form a timed chain run by Invoke, and the Buy methods
 * set unlock flags by comparing km.storeValue against fixed amounts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;

public class VehiclePosition : MonoBehaviour {
	public Transform reSpawn;
	public GameObject players;
	public GameObject GaragePanel;
	public GameObject Controlls;
	public GameObject enoughCoinsPanel;
	public GameObject managerpPlayer;
	public GameObject PanelEnd;
	/// <summary>
	/// cars is indexed by the stored "selectcar" value, 0 to 5; CameraChange is used only at
	/// indexes 0 to 4, so car 5 is shown without a camera from this script.
	/// </summary>
	public GameObject[] cars;
	public GameObject[] CameraChange;
	/// <summary>
	/// buttonsLocks[k] and buttonsNew[k] pair with the keys "two", "three", "four" and "five" for k
	/// = 0 to 3; Update hides the lock and enables the button.
	/// </summary>
	public GameObject[] buttonsLocks;
	public Button[] buttonsNew;

	public int CoinsCash;
	public Text coinText;
	/// <summary>
	/// Set by GarageOpen and cleared by each Player method; wait_panel reads it to decide whether
	/// to pause again.
	/// </summary>
	public bool mygarage = false;
	public KilometerCount km;
	public Rigidbody rcc;

	void Awake(){
		// The chain matches the stored index against 0 to 5, and a missing key reads as 0, which
		// shows car 0. Any other value, such as 6, leaves every car inactive.
		if (PlayerPrefs.GetInt ("selectcar") == 0) {
			cars [0].SetActive (true);
			CameraChange [0].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 1) {
			cars [1].SetActive (true);
			CameraChange [1].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 2) {
			cars [2].SetActive (true);
			CameraChange [2].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 3) {
			cars [3].SetActive (true);
			CameraChange [3].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 4) {
			cars [4].SetActive (true);
			CameraChange [4].SetActive (true);
		}else if (PlayerPrefs.GetInt ("selectcar") == 5) {
			cars [5].SetActive (true);
		}
		// Runs after a car is activated, because FindWithTag only returns active objects.
		managerpPlayer = GameObject.FindWithTag ("Players");
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// rcc and players are looked up again every frame, so after a car swap they follow the
		// newly active car from the next frame on.
		rcc = GameObject.FindWithTag ("Players").GetComponent<Rigidbody> ();
		CoinsCash = PlayerPrefs.GetInt ("cash");
		players = GameObject.FindWithTag ("Players");
		// Unlocks are one-way here: once a flag is 1, nothing in this class locks the button
		// again.
		if (PlayerPrefs.GetInt ("two") == 1) {
			buttonsLocks [0].SetActive (false);
			buttonsNew [0].interactable = true;
		}
		if (PlayerPrefs.GetInt ("three") == 1) {
			buttonsLocks [1].SetActive (false);
			buttonsNew [1].interactable = true;
		}
		if (PlayerPrefs.GetInt ("four") == 1) {
			buttonsLocks [2].SetActive (false);
			buttonsNew [2].interactable = true;
		}
		if (PlayerPrefs.GetInt ("five") == 1) {
			buttonsLocks [3].SetActive (false);
			buttonsNew [3].interactable = true;
		}
	}

	/// <summary>
	/// The current car is the one at the index still stored in "selectcar", so it is hidden before
	/// that key is overwritten below. If the stored index is already 0, nothing is hidden.
	/// </summary>
	public void Player1 (){
		print ("firstcar");
		if (PlayerPrefs.GetInt ("selectcar") == 0) {
			cars [0].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 1) {
			cars [1].SetActive (false);
			cars [0].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 2) {
			cars [0].SetActive (true);
			cars [2].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 3) {
			cars [0].SetActive (true);
			cars [3].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 4) {
			cars [0].SetActive (true);
			cars [4].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 5) {
			cars [0].SetActive (true);
			cars [5].SetActive (false);
		}

		// Exactly one of the five cameras stays active, the one matching the chosen car.
		CameraChange [0].SetActive (true);
		CameraChange [1].SetActive (false);
		CameraChange [2].SetActive (false);
		CameraChange [3].SetActive (false);
		CameraChange [4].SetActive (false);
		// players still holds the object found in the latest Update, which is the previous car.
		// The new car takes its position and heading, and Euler(0, y, 0) clears pitch and roll, so
		// a car that was tipped over arrives level.
		cars [0].transform.position = players.transform.position;
		cars [0].transform.rotation = Quaternion.Euler(0 , players.transform.eulerAngles.y, 0);
		mygarage = false;
		PlayerPrefs.SetInt ("selectcar", 0 );
		// The game is unpaused before the Invoke, because Invoke runs on scaled time. While
		// GarageOpen has the time scale at 0, InvokeGarge would never fire.
		Time.timeScale = 1;
		Invoke ("InvokeGarge", 1.0f);
	}
	public void InvokeGarge(){
		GaragePanel.SetActive (false);
	}
	public void Player2(){
		print ("secondcar");
		if (PlayerPrefs.GetInt ("selectcar") == 0) {
			cars [1].SetActive (true);
			cars [0].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 1) {
			cars [1].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 2) {
			cars [1].SetActive (true);
			cars [2].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 3) {
			cars [1].SetActive (true);
			cars [3].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 4) {
			cars [1].SetActive (true);
			cars [4].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 5) {
			cars [1].SetActive (true);
			cars [5].SetActive (false);
		}
		mygarage = false;
		CameraChange [0].SetActive (false);
		CameraChange [1].SetActive (true);
		CameraChange [2].SetActive (false);
		CameraChange [3].SetActive (false);
		CameraChange [4].SetActive (false);
		cars [1].transform.position = players.transform.position;
		cars [1].transform.rotation = Quaternion.Euler(0, players.transform.eulerAngles.y, 0);
		PlayerPrefs.SetInt ("selectcar", 1 );
		Time.timeScale = 1;
		Invoke ("InvokeGarge", 1.0f);
	}

	public void Player3(){
		print ("thirdcar");
		if (PlayerPrefs.GetInt ("selectcar") == 0) {
			cars [2].SetActive (true);
			cars [0].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 1) {
			cars [2].SetActive (true);
			cars [1].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 2) {
			cars [2].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 3) {
			cars [2].SetActive (true);
			cars [3].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 4) {
			cars [2].SetActive (true);
			cars [4].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 5) {
			cars [2].SetActive (true);
			cars [5].SetActive (false);
		}
		mygarage = false;
		CameraChange [0].SetActive (false);
		CameraChange [1].SetActive (false);
		CameraChange [2].SetActive (true);
		CameraChange [3].SetActive (false);
		CameraChange [4].SetActive (false);
		cars [2].transform.position = players.transform.position;
		cars [2].transform.rotation = Quaternion.Euler(0 , players.transform.eulerAngles.y, 0);
		PlayerPrefs.SetInt ("selectcar", 2 );
		Time.timeScale = 1;
		Invoke ("InvokeGarge", 1.0f);
	}
	public void Player4(){
		print ("fourcar");
		if (PlayerPrefs.GetInt ("selectcar") == 0) {
			cars [3].SetActive (true);
			cars [0].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 1) {
			cars [3].SetActive (true);
			cars [1].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 2) {
			cars [3].SetActive (true);
			cars [2].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 3) {
			cars [3].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 4) {
			cars [3].SetActive (true);
			cars [4].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 5) {
			cars [3].SetActive (true);
			cars [5].SetActive (false);
		}
		mygarage = false;
		CameraChange [0].SetActive (false);
		CameraChange [1].SetActive (false);
		CameraChange [2].SetActive (false);
		CameraChange [3].SetActive (true);
		CameraChange [4].SetActive (false);
		cars [3].transform.position = players.transform.position;
		cars [3].transform.rotation = Quaternion.Euler(0 , players.transform.eulerAngles.y, 0);
		PlayerPrefs.SetInt ("selectcar", 3 );
		Time.timeScale = 1;
		Invoke ("InvokeGarge", 1.0f);
	}
	public void Player5(){
		print ("fourcar");
		if (PlayerPrefs.GetInt ("selectcar") == 0) {
			cars [4].SetActive (true);
			cars [0].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 1) {
			cars [4].SetActive (true);
			cars [1].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 2) {
			cars [4].SetActive (true);
			cars [2].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 3) {
			cars [4].SetActive (true);
			cars [3].SetActive (false);
		} else if (PlayerPrefs.GetInt ("selectcar") == 4) {
			cars [4].SetActive (true);
		} else if (PlayerPrefs.GetInt ("selectcar") == 5) {
			cars [4].SetActive (true);
			cars [5].SetActive (false);
		}
		mygarage = false;
		CameraChange [0].SetActive (false);
		CameraChange [1].SetActive (false);
		CameraChange [2].SetActive (false);
		CameraChange [3].SetActive (false);
		CameraChange [4].SetActive (true);
		cars [4].transform.position = players.transform.position;
		cars [4].transform.rotation = Quaternion.Euler(0 , players.transform.eulerAngles.y, 0);
		PlayerPrefs.SetInt ("selectcar", 4 );
		Time.timeScale = 1;
		Invoke ("InvokeGarge", 1.0f);
	}

	/// <summary>
	/// Freezing the time scale stops physics and every scaled-time Invoke or wait until a Player
	/// method sets the scale back to 1.
	/// </summary>
	public void GarageOpen(){
		mygarage = true;
		GaragePanel.SetActive (true);
		Time.timeScale = 0;
	}
	/// <summary>
	/// Moves the car to reSpawn but keeps its current heading, then lifts the freeze that
	/// FuncForRespawn applied.
	/// </summary>
	public void RespawnFunc(){
		players.transform.position = reSpawn.transform.position;
		players.transform.rotation = Quaternion.Euler(0 , players.transform.eulerAngles.y, 0);
		rcc.constraints = RigidbodyConstraints.None;
	
		Invoke ("panelOff", 1.0f);

	}



	/// <summary>
	/// Timed sequence: at 0 s the body is frozen and the end panel shows; at 1 s RespawnFunc moves
	/// and unfreezes the car; at 2 s panelOff hides the panel. The Invokes run on scaled time, so
	/// they stall while the game is paused.
	/// </summary>
	public void FuncForRespawn(){
		rcc.constraints = RigidbodyConstraints.FreezePosition|RigidbodyConstraints.FreezeRotation;
		PanelEnd.SetActive (true);
		Invoke("RespawnFunc", 1.0f);

	}

	public void panelOff(){
		PanelEnd.SetActive (false);
	}
	/// <summary>
	/// Adds 10 degrees of yaw and 3 units of height without touching physics. For example, a car at
	/// y = 0.5 facing 90 degrees ends up at y = 3.5 facing 100 degrees.
	/// </summary>
	public void reset_car(){
		players.transform.rotation = Quaternion.Euler(0 , players.transform.eulerAngles.y + 10, 0);
		players.transform.position = new Vector3 (players.transform.position.x, players.transform.position.y + 3, players.transform.position.z);
	}

	private void showpanel() {


		// The time scale is set to 1 first because WaitForSeconds in wait_panel counts scaled
		// time, and at 0 the panel would never close.
		Time.timeScale = 1;
		StartCoroutine (wait_panel ());
	}

	IEnumerator wait_panel() 
	{
		print ("sam");
		enoughCoinsPanel.SetActive (true);
		yield return new WaitForSeconds(1f);
		print ("alex");
		enoughCoinsPanel.SetActive (false);
		// Pauses again afterwards only if the garage, which sets the time scale to 0, is still open.
		if (mygarage)
			Time.timeScale = 0;
	}


	/// <summary>
	/// The Buy methods need 10, 20, 30 and 40 on km.storeValue and do not deduct it. For example,
	/// at 25, Buy2 sets "three" while Buy3 shows the panel. The matching button unlocks on the next
	/// Update.
	/// </summary>
	public void Buy(){
		if (km.storeValue >= 10) {
			PlayerPrefs.SetInt ("two", 1);
			print ("1");
		} else {
			showpanel();
		}
	}
	public void Buy2(){
		if (km.storeValue >= 20) {
			PlayerPrefs.SetInt ("three", 1);
			print ("2");
		} else {
			showpanel();
		}
	}
	public void Buy3(){
		if (km.storeValue >= 30) {
			PlayerPrefs.SetInt ("four", 1);
			print ("3");
		} else {
			showpanel();
		}
	}
	public void Buy4(){
		if (km.storeValue >= 40) {
			PlayerPrefs.SetInt ("five", 1);
			print ("4");
		} else {
			showpanel();
		}
	}
}
