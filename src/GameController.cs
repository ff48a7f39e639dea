/*
 * Runs a fuel countdown for the driving scene. Each frame Update lowers the static newhealth from
 * 100 and shows it on healthImage. When the bar empties, the run ends: 500 cash is granted, the
 * car's engine stops a second later and timePanel appears a second after that. While fill is
 * false, refillImage fills until the continue and home buttons appear. Continue restores full
 * fuel, with or without an interstitial, and adds one to the saved "counter". Escape and the panel
 * buttons switch between quit, pause and garage states by setting Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;

[AddComponentMenu("BoneCracker Games/Realistic Car Controller/UI/Mobile/Button")]
public class GameController : MonoBehaviour {
    public Image healthImage;
    public Image refillImage;

    /// <summary>
    /// Static, so the value is shared by every instance; Update lowers it and both continue paths
    /// set it back to health.
    /// </summary>
    public static float newhealth;
    /// <summary>
    /// At 1.2 per second a full 100 empties in about 83 seconds of scaled time.
    /// </summary>
    const float drainPerSecond = 1.2f;
    /// <summary>
    /// Added to refillImage.fillAmount, which runs from 0 to 1, so a refill takes about 1 / 0.17 ≈
    /// 5.9 seconds.
    /// </summary>
    const float refillPerSecond = 0.17f;
    private float health = 100f;

    public RCC_CarControllerV3 rcc;
    public AudioSource police;
    public bool cyronvalue = true;
    public bool fill = true;
    bool pause = false;
    /// <summary>
    /// Lets the game-over branch in Update run once per run; the continue paths set it back to
    /// true.
    /// </summary>
    public bool over = true;
    public VehiclePosition Vc;

    public bool quit = true;

    public GameObject pausePanel;
    public GameObject controPanel;
    public GameObject timePanel;
    public GameObject LoadingPabel;
    public GameObject quitPanel;
    public GameObject continueButton;
    public GameObject homeButton;
    public GameObject Garage;
    public GameObject simpleLoading;
    public GameObject CounterPanel;
    public int counter = 0;
    void Start()
    {
        counter = PlayerPrefs.GetInt("counter");
        newhealth = health;
        refillImage.fillAmount = 0;
        AdmobManager.instance.RequestInterstitial(false);
        IAS_Manager.Instance.ResetMainBanners();
    }

    /// <summary>
    /// Opens the store page and resets the saved counter to 0, then ends the run the same way as
    /// the normal game-over branch in Update.
    /// </summary>
    public void rateFuel()
    {
        rate();
        PlayerPrefs.SetInt("counter", 0);
        controPanel.SetActive(false);
        CounterPanel.SetActive(false);
        PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash")+500);
        timePanel.SetActive(true);
        continueButton.SetActive(false);
        homeButton.SetActive(false);
        fill = false;
        Invoke("freezepoints", 1f);
        print("gameover");
        over = false;
    }
    /// <summary>
    /// Ends the run like rateFuel but leaves the saved counter unchanged.
    /// </summary>
    public void Norate()
    {
        CounterPanel.SetActive(false);
        PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + 500);
        timePanel.SetActive(true);
        continueButton.SetActive(false);
        homeButton.SetActive(false);
        fill = false;
        Invoke("freezepoints", 1f);
        print("gameover");
        over = false;
    }
    void Update () {
        // Looked up every frame, so freezepoints and the continue paths act on whichever object is
        // tagged Players at that moment.
        rcc = GameObject.FindWithTag("Players").GetComponent<RCC_CarControllerV3>();
        if (fill == false)
        {
            print("asadshs");
            refillImage.fillAmount += refillPerSecond * Time.deltaTime;

            // Image clamps fillAmount to 0..1, so the running sum settles at exactly 1 and this
            // equality test holds.
            if (refillImage.fillAmount == 1f)
            {
                continueButton.SetActive(true);
                homeButton.SetActive(true);
                print("active");
            }
        }

        // Escape first closes an open quit panel, then resumes a pause, then leaves the garage;
        // otherwise it opens the quit panel and freezes time.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (quit == true && pause == false && Vc.mygarage == false)
            {
                print("ohh");
                quitPanel.SetActive(false);
                controPanel.SetActive(true);
                quit = false;
                Time.timeScale = 1;

            }
            else if (pause == true)
            {
                print("resume");
                Resume();
            }

            else if (Vc.mygarage == true)
            {
                Vc.InvokeGarge();
                Vc.mygarage = false;
                Time.timeScale = 1;
            }
            else
            {
                print("quit");
                quitPanel.SetActive(true);
                controPanel.SetActive(false);
                quit = true;
                Time.timeScale = 0;
            }
        }

        // Time.deltaTime is zero while timeScale is 0, so the pause and quit panels stop the
        // drain.
        newhealth -= drainPerSecond * Time.deltaTime;
        healthImage.fillAmount = newhealth / health;

        // newhealth keeps falling below zero, but the clamped fill stays at 0.
        if (healthImage.fillAmount == 0f && over)
        {
            // When the counter is exactly 5, the panel is shown but over and fill stay unchanged,
            // so this branch repeats every frame until rateFuel or Norate runs.
            if (PlayerPrefs.GetInt("counter") == 5)
            {
                CounterPanel.SetActive(true);
                controPanel.SetActive(false);
            }
            else
            {
                controPanel.SetActive(false);
                PlayerPrefs.SetInt("cash", PlayerPrefs.GetInt("cash") + 500);
                continueButton.SetActive(false);
                homeButton.SetActive(false);
                fill = false;
                Invoke("freezepoints", 1f);
                print("gameover");
                over = false;
            }
        }
    }
    
    /// <summary>
    /// Runs one second after game over, and timePanel then appears one second later; Invoke delays
    /// follow scaled time.
    /// </summary>
    public void freezepoints()
    {
        rcc.KillEngine();
        Invoke("activeFalse",1f);
    }

    public void activeFalse()
    {   
        timePanel.SetActive(true);
    }
    public void loadingad()
    {
        Invoke("Gameover", 3f);
    }

    public void GargeHome()
    {
        PlayerPrefs.SetInt("garage", 1);
        SceneManager.LoadScene(0);
    }

    public void Steer()
    {
        RCC_Settings.instance.useSteeringWheelForSteering = true;
        RCC_Settings.instance.useAccelerometerForSteering = false;
    }

    public void Buttons()
    {
        RCC_Settings.instance.useSteeringWheelForSteering = false;
        RCC_Settings.instance.useAccelerometerForSteering = false;
    }

    public void tilt()
    {
        RCC_Settings.instance.useAccelerometerForSteering = true;
        RCC_Settings.instance.useSteeringWheelForSteering = false;

    }
    public void Gameover()
    {
        LoadingPabel.SetActive(false);
    }
    public void Pause()
    {
        pause = true;
        pausePanel.SetActive(true);
        controPanel.SetActive(false);
        Time.timeScale = 0;
    }

    void show_admob()
    {
        StartCoroutine(wait_advert());
    }
    /// <summary>
    /// Counts the continue, shows LoadingPabel for 2 seconds, shows the interstitial, then after 1
    /// more second restores the car and the fuel. Another interstitial and the banners are
    /// requested 3 seconds later. WaitForSeconds uses scaled time.
    /// </summary>
    IEnumerator wait_advert()
    {
        PlayerPrefs.SetInt("counter", (PlayerPrefs.GetInt("counter") + 1));
        timePanel.SetActive(false);
        LoadingPabel.SetActive(true);
        yield return new WaitForSeconds(2);
        AdmobManager.instance.ShowInterstitial();
        yield return new WaitForSeconds(1);

        LoadingPabel.SetActive(false);
        controPanel.SetActive(true);
        rcc.StartEngine();
        refillImage.fillAmount = 0f;
        newhealth = health;
        healthImage.fillAmount += refillPerSecond * Time.deltaTime;
        fill = true;
        over = true;
        yield return new WaitForSeconds(3);
        AdmobManager.instance.RequestInterstitial(false);
        IAS_Manager.Instance.ResetMainBanners();

    }

    /// <summary>
    /// When no interstitial is ready, loadingads continues at once without an ad.
    /// </summary>
    public void Continue()
    {
        if (AdmobManager.instance.IsInterstitialReady())
        {
            show_admob();
        }
        else
        {
            loadingads();
        }
    }

    /// <summary>
    /// Performs the same restore as wait_advert, with no delays.
    /// </summary>
    public void loadingads()
    {
        PlayerPrefs.SetInt("counter", (PlayerPrefs.GetInt("counter") + 1));
        timePanel.SetActive(false);
        controPanel.SetActive(true);
        refillImage.fillAmount = 0f;
        newhealth = health;
        healthImage.fillAmount += refillPerSecond * Time.deltaTime;
        rcc.StartEngine();
        fill = true;
        over = true;
    }
    public void Home()
    {
        SceneManager.LoadScene(0);
    }

    public void Resume()
    {
        pause = false;
        pausePanel.SetActive(false);
        controPanel.SetActive(true);
        Time.timeScale = 1;
    }

    /// <summary>
    /// Time.timeScale carries over between scene loads, so it is set back to 1 before build index 1
    /// is loaded.
    /// </summary>
    public void Restart()
    { Time.timeScale = 1;
        SceneManager.LoadScene(1);
    }

    /// <summary>
    /// Closes the quit panel and restarts time, matching the first Escape branch in Update.
    /// </summary>
    public void No()
    {
        quit = false;
        controPanel.SetActive(true);
        quitPanel.SetActive(false);
        Time.timeScale = 1;
    }
    public void yes()
    {
        Application.Quit();
    }
    public void rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.app");
    }
}
