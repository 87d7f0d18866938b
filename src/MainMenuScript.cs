/*
 * Controls the main menu. Start adds a click AudioSource at runtime, shows the coin total, and
 * undoes the frozen time and paused audio that gameplay end screens leave behind. Update treats
 * Escape as the back key while MainMenu is active. Store and link buttons first call
 * Preferences.Instance.CheckInternetConnectivity. If that fails, they show NoInternetConnect and
 * start waitInternet, which hides the panel again after two seconds. Every handler that plays a
 * click goes through PlaySound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour {

    [SerializeField]
    private Transform[] camPoints;
    [SerializeField]
    private GameObject Cam;

    [Header("Audio Clip")]
    public AudioClip BtnClickClip;
    AudioSource srcBtnClick;

    [Header("Panels To Hide")]
    public GameObject helpScreen;
    public GameObject MainMenu;
    public GameObject exit_Panel;
    public GameObject rate_Us_Panel;
    public GameObject GameType;
    public GameObject ItemSelection;
    public GameObject LevelSelection;
    public GameObject NoInternetConnect;

    [Header("Buttons to Hide")]
    public GameObject BtnRateUs;
    public GameObject BtnRemoveAds;
    public GameObject HowToPlay;
	[Header("Texts")]
	public Text TotalCoins;

	// Use this for initialization
	void Start () {

        // The source exists only after Start, so PlaySound cannot run earlier.
        srcBtnClick = gameObject.AddComponent<AudioSource>();
        TotalCoins.text="$ "+ Preferences.Instance.Coins;
        // GameManager leaves timeScale at 0 on its end screens, and btn_MainMenu comes here, so
        // time must be restored for menu coroutines to advance.
        Time.timeScale = 1;
        AudioListener.pause = false;
    }
	
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (MainMenu.activeSelf)
            {
                // RateUs is 1 once the player has gone to the store from btn_Rate_Us, btn_rate_yes
                // or GameManager.btn_Rate; until then, back shows the rating prompt instead of the
                // exit panel.
                if (Preferences.Instance.RateUs == 1)
                {
                    exit_Panel.SetActive(true);
                }
                else
                {
                    rate_Us_Panel.SetActive(true);
                }
                
            }
        }
		// Rebuilt every frame with a dollar prefix; for example, 250 coins shows as "$ 250".
		TotalCoins.text="$ "+ Preferences.Instance.Coins;
	}
    
    public void btn_Play()
    {
        PlaySound();
    }
    public void btn_help()
    {
        PlaySound();
        MainMenu.SetActive(false);
        helpScreen.SetActive(true);
    }
    public void help_Back()
    {
        PlaySound();
        MainMenu.SetActive(true);
        helpScreen.SetActive(false);
    }



    public void btn_More_Fun()
    {
        if (Preferences.Instance.CheckInternetConnectivity())
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
        }
        else
        {
            NoInternetConnect.SetActive(true);
            StartCoroutine(waitInternet());
        }

        PlaySound();
    }



    public void btn_Remove_Ads()
    {
        PlaySound();
        Data.RemoveAdsPurchased();
    }



    public void btn_Rate_Us()
    {
        if (Preferences.Instance.CheckInternetConnectivity())
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
            // RateUs is recorded only when online, so offline players keep getting the rating
            // prompt.
            Preferences.Instance.RateUs = 1;
        }
        else
        {
            NoInternetConnect.SetActive(true);
            StartCoroutine(waitInternet());
        }
        PlaySound();
    }

    public void HowTo()
    {
        MainMenu.SetActive(false);
        HowToPlay.SetActive(true);
    }



    public void btn_rate_yes()
    {
        PlaySound();
        Preferences.Instance.RateUs = 1;
        Application.OpenURL("market://details?id=" + Application.identifier);
        rate_Us_Panel.SetActive(false);
    }
    public void btn_rate_no()
    {
        PlaySound();
        rate_Us_Panel.SetActive(false);
    }
    public void btn_Exit()
    {
        PlaySound();
        exit_Panel.SetActive(true);
    }


    public void btn_Exit_Yes()
    {
        PlaySound();
        Debug.Log("Exit");
        Application.Quit();
    }
    public void btn_Exit_No()
    {
        PlaySound();
        exit_Panel.SetActive(false);
    }

    public void get_Free_Games()
    {
        if (Preferences.Instance.CheckInternetConnectivity())
        {
        }
        else
        {
            NoInternetConnect.SetActive(true);
            StartCoroutine(waitInternet());
        }
        PlaySound();
    }
    
    public void PlaySound()
    {
        // The clip is assigned again and Play restarts it, so a quick second tap cuts off the
        // first click.
        srcBtnClick.clip = BtnClickClip;
        srcBtnClick.Play();
    }

    IEnumerator waitInternet()
    {
        // This counts scaled time, so it relies on Start having set timeScale to 1. Repeated taps
        // start overlapping waits, and the first one to finish hides the panel.
        yield return new WaitForSeconds(2.0f);
        NoInternetConnect.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
