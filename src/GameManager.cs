/*
 * Runs the gameplay scene's start and end flow. Start shows the player model chosen in
 * Preferences, clears the static end flags, and unpauses time and audio. Other scripts set
 * isGameOver or isLevelComplete. Update sees the flag and, through the gameOFF latch, starts one
 * delayed coroutine that swaps the gameplay UI for a result panel and freezes time. The button
 * handlers then pause, resume, reload the scene or leave it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
	[SerializeField]
	public Text coinsText;

	[Header("Panels To Hide")]
	public GameObject LevelComplete;
	public GameObject GameOver;
	public GameObject pausePanel;
	public GameObject nextButton;
	public GameObject RateUsPanel;
	public GameObject GamePlayPanel;
	public GameObject Controlfreak;
	public GameObject TimeupPanel;

	[Header("Total Num of Levels")]
	private float myTime=180f;
	/// <summary>
	/// These flags are static, so they keep their values across scene reloads; Start must reset
	/// them or a reloaded level would end at once.
	/// </summary>
	public static bool isGameOver;
	public static bool isLevelComplete;

	public GameObject BloodFactor;
	[Header("Players")]
	public GameObject[] Players;
	private int selectedPlayer;
	public GameObject throwInjectioUI;
	// Use this for initialization
	void Start ()
	{
		// Itemselected must be a valid index into Players, or this throws before the rest of Start
		// runs.
		Players[Preferences.Instance.Itemselected].SetActive(true);
		isGameOver = false;
		isLevelComplete = false;
		Time.timeScale = 1;
		AudioListener.pause = false;

		selectedPlayer = Preferences.Instance.Itemselected;

		coinsText.text = "" + Preferences.Instance.Coins;
	}

	/// <summary>
	/// The latch lets only one end sequence start. It resets to false on reload because each load
	/// builds a new instance.
	/// </summary>
	bool gameOFF;
	void Update()
	{
		// Game over is checked first, so if both flags turn true in the same frame, only the
		// game-over screen runs.
		if (isGameOver && !gameOFF) {
			gameOFF = true;
			GameOverFunc (5);
		}
		else if (isLevelComplete && !gameOFF) {
			gameOFF = true;
			levelComplete (2);
		}
		// The text is refreshed every frame, so coin changes made by other scripts show at once.
		coinsText.text = Preferences.Instance.Coins.ToString();
	}
		
	public void Hulk(){
		Players [selectedPlayer].SetActive (true);
		Controlfreak.SetActive (true);
	}
	public void btn_Next(){
		// The same scene is reloaded rather than another one, so the raised Level value is what
		// carries progress into the next round.
		Preferences.Instance.Level++;
		Application.LoadLevel (Application.loadedLevel);
	}

	public void btn_MainMenu(){
		Application.LoadLevel ("MainMenu");
	}

	public void btn_Replay(){
		Application.LoadLevel (Application.loadedLevel);
	}

	public void btn_pause(){
		pausePanel.SetActive (true);
		GamePlayPanel.SetActive (false);
		Controlfreak.SetActive (false);
		AudioListener.pause = true;
		// A timeScale of 0 halts physics and scaled-time waits; btn_resume sets it back to 1.
		Time.timeScale = 0;
	}

	public void btn_resume(){
		Controlfreak.SetActive (true);
		Time.timeScale = 1;
		pausePanel.SetActive (false);
		GamePlayPanel.SetActive (true);
		AudioListener.pause = false;
	}



	public void btn_Rate()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
		RateUsPanel.SetActive(false);
		LevelComplete.SetActive(true);
		Preferences.Instance.RateUs = 1;
	}

	public void btnRateLatter(){
		RateUsPanel.SetActive(false);
		LevelComplete.SetActive(true);
		// Unlike btn_Rate, this path also pauses audio.
		AudioListener.pause = true;
	}

	public void GameOverFunc(float time)
	{
		StartCoroutine(waitGameOver(time));
	}

	public void levelComplete(float time)
	{
        StartCoroutine(waitlevelComplete(time));

    }

	IEnumerator waitlevelComplete(float time)
	{
		Debug.Log ("Level Complete");
		// WaitForSeconds counts scaled time, so pausing during the 2 or 5 second delay stalls the
		// end screen until play resumes.
		yield return new WaitForSeconds(time);
		throwInjectioUI.SetActive (false);
		Time.timeScale = 0;
		LevelComplete.SetActive (true);
		GamePlayPanel.SetActive (false);
		BloodFactor.SetActive (false);
		Controlfreak.SetActive (false);
	}

	IEnumerator waitGameOver(float time)
	{
		yield return new WaitForSeconds (time);
		throwInjectioUI.SetActive (false);
		GameOver.SetActive(true);
		GamePlayPanel.SetActive (false);
		Controlfreak.SetActive (false);
		AudioListener.pause = true;
		BloodFactor.SetActive (false);
		Time.timeScale = 0;

	}

	public void SuccessSkipVideo(){
		Preferences.Instance.Level += 1;
		Application.LoadLevel (Application.loadedLevel);
	}

}
