/*
 * Drives the game-mode menu. Start defaults to normal difficulty. The mode buttons write
 * Preferences.Instance.GameMode, 1 for free mode and 2 for challenge mode, and then either load
 * FreeModeScene directly or open level selection. The difficulty buttons map Hard, Normal and Easy
 * to Days 2, 3 and 4 and show the matching one of DiscPanel[0..2], so DiscPanel needs at least
 * three entries.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameTypeMain : MonoBehaviour {

    [Header("Panels")]
    public GameObject ItemSelectionPanel;
    public GameObject LeveSelectionPanel;
    public GameObject GameTypePanel;
    public GameObject LoadingPanel;
    public GameObject MainMenu;
    public GameObject tipsPanel;
    public GameObject[] DiscPanel;
    public string[] Discription;
    [Header("Buttons To Hide")]
    public GameObject btnFreeModeVideo, btnFreeMode;

    [Header("Name Of Scenes To Play")]
    public string FreeModeScene;

    // Use this for initialization
    void Start () {
        Preferences.Instance.Days = 3;
        Preferences.Instance.CurrentDays = 0;
        // Index 1 is the normal description, matching Days 3. Start does not hide indices 0 or 2.
        DiscPanel[1].SetActive(true);
    }

    // Update is called once per frame
    void Update () {
		
	}

    public void BtnBack()
    {
        MainMenu.SetActive(true);
        GameTypePanel.SetActive(false);
    }
    public void BtnFreeMode()
    {
        // The loading panel is turned on before the scene load is requested.
        LoadingPanel.SetActive(true);
        Preferences.Instance.GameMode = 1;
        SceneManager.LoadScene(FreeModeScene);
       
    }
    public void BtnChallengeMode()
    {
            Preferences.Instance.GameMode = 2;
            LeveSelectionPanel.SetActive(true);
            GameTypePanel.SetActive(false);
    }
	public void BtnFreeModeVideo()
	{

	}

	public void FreeModeVideoSuccess()
	{
		// The watched-video flag is saved, then the video button is swapped for the real free-mode
		// button.
		Preferences.Instance.FreeModeVideo = 1;
		btnFreeMode.SetActive(true);
		btnFreeModeVideo.SetActive(false);
		Debug.Log("Video Watched");
	}


    public void dufficultDiscrition()
    {
    }

    void ShowThisModeDis(int index )
    {
    }

    public void Btn_Conti_Mode()
    {
        // This hides the object holding this component, not just one panel.
        gameObject.SetActive(false);
        tipsPanel.SetActive(true);
    }
    public void Btn_Conti_Tips()
    {
        LoadingPanel.SetActive(true);
    }

    public void BtnHard()
    {
        // Fewer days means harder. For example, Hard stores 2 and Easy stores 4.
        Preferences.Instance.Days = 2;
        DiscPanel[0].SetActive(true);
        DiscPanel[1].SetActive(false);
        DiscPanel[2].SetActive(false);
       

    }

    public void BtnNormal()
    {
        Preferences.Instance.Days = 3;
        DiscPanel[0].SetActive(false);
        DiscPanel[1].SetActive(true);
        DiscPanel[2].SetActive(false);
     
    }

    public void BtnEasy()
    {
        Preferences.Instance.Days = 4;
        DiscPanel[0].SetActive(false);
        DiscPanel[1].SetActive(false);
        DiscPanel[2].SetActive(true);
       
    }


}
