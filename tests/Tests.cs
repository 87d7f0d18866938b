/*
 * xUnit tests that play the game through Host.Do, the way the example does, and check which
 * objects are shown, Text values, Preferences, the opened URL, the quit flag, timeScale and audio
 * pause. The constructor gives each test a new empty prefs file and a captured console, sets the
 * network as online, clears the engine's URL, quit and playing fields, and loads MainMenu. Test
 * parallelization is turned off because Engine, Time, PlayerPrefs and the console are static state
 * that all tests share.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test drives the game as the example does: its scenes, its lines, one frame after each line.
public class GameTests {
	readonly StringWriter log = new StringWriter ();
	readonly Preferences Prefs = Preferences.Instance;
	/// <summary>
	/// Market is the URL each rate button is expected to open; LevelUI lists the game-play panels
	/// that must be hidden once a level ends.
	/// </summary>
	const string Market = "market://details?id=com.samplestudio.game", LevelUI = "-GamePlayPanel -BloodFactor -Controlfreak -throwInjectioUI";

	public GameTests () {
		// GetTempFileName creates an empty file, so every preference reads 0 when a test begins.
		PlayerPrefs.Path = Path.GetTempFileName ();
		// Debug.Log and the status lines go to the console, so tests can search log for the
		// messages scripts print.
		System.Console.SetOut (log);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Engine.Url = null; Engine.QuitAsked = false; Engine.Playing = null;
		Scenes.Register ();
		// The menu is already built here, so tests that need other preferences set them and then
		// load the scene again, letting Start see the new values.
		Engine.Load ("MainMenu");
	}

	/// <summary>
	/// Each piece between commas is a full Host.Do, with its own frame after it.
	/// </summary>
	static void Do (string lines) { foreach (var l in lines.Split (", ")) Host.Do (l); }
	static GameObject Find (string name) => Engine.Objects.Find (o => o.name == name);
	// Names are shown objects, or hidden ones when they start with '-'.
	static void Shown (string names) { foreach (var n in names.Split (' ')) Assert.True (Find (n.TrimStart ('-')).activeSelf != n.StartsWith ('-'), n); }
	/// <summary>
	/// Single fails unless exactly one Text object has that name.
	/// </summary>
	static string Text (string name) => Engine.Components.OfType<Text> ().Single (t => t.gameObject.name == name).text;

	[Fact]
	public void MenuStartShowsCoinsEachFrameAndRunsTime () {
		Prefs.Coins = 250; Time.timeScale = 0; AudioListener.pause = true;
		Engine.Load ("MainMenu");
		Assert.Equal ("$ 250", Text ("TotalCoins"));
		Assert.True (Time.timeScale == 1 && !AudioListener.pause);
		// Coins change after Start, so the new amount shows only if the text is refreshed on each
		// frame.
		Prefs.Coins = 300;
		Engine.Frame ();
		Assert.Equal ("$ 300", Text ("TotalCoins"));
	}

	[Fact]
	public void EscapeAsksToRateUntilRatedThenToExitOnlyOnTheMenu () {
		// RateUs is 0 in the fresh prefs file, so Escape must ask for a rating first.
		Do ("Escape");
		Shown ("rate_Us_Panel -exit_Panel");
		Prefs.RateUs = 1;
		Do ("btn_rate_no, Escape");
		Shown ("exit_Panel -rate_Us_Panel");
		// After btn_help leaves the menu, Escape must show neither panel.
		Do ("btn_Exit_No, btn_help, Escape");
		Shown ("-exit_Panel -rate_Us_Panel");
	}

	[Fact]
	public void HelpAndHowToSwapPanels () {
		Do ("btn_help");
		Shown ("-MainMenu helpScreen");
		Do ("help_Back");
		Shown ("MainMenu -helpScreen");
		Do ("HowTo");
		Shown ("-MainMenu HowToPlay");
	}

	[Fact]
	public void StoreLinksOpenOnline () {
		Do ("btn_More_Fun");
		Assert.Equal ("https://play.google.com/store/apps/developer?id=Sample+Studio", Engine.Url);
		Do ("btn_Rate_Us");
		Assert.Equal (Market, Engine.Url);
		Assert.Equal (1, Prefs.RateUs);
		Shown ("-NoInternetConnect");
	}

	[Fact]
	public void StoreLinksOfflineShowTheNoticeForTwoSeconds () {
		Application.internetReachability = NetworkReachability.NotReachable;
		foreach (var click in new[] { "btn_More_Fun", "btn_Rate_Us", "get_Free_Games" }) {
			// The click's own frame plus wait 1.8 bring game time to 1.9 s after the click, so the
			// notice is still shown; wait 0.1 runs one frame to 2.0 s, when it must be gone.
			Do (click + ", wait 1.8");
			Shown ("NoInternetConnect");
			Do ("wait 0.1");
			Shown ("-NoInternetConnect");
		}
		Assert.Null (Engine.Url);
		// Offline, no link may open and the rating may not be recorded.
		Assert.Equal (0, Prefs.RateUs);
	}

	[Fact]
	public void RatePromptYesRatesNoCloses () {
		Do ("Escape, btn_rate_no");
		Shown ("-rate_Us_Panel");
		Assert.Null (Engine.Url);
		Do ("Escape, btn_rate_yes");
		Shown ("-rate_Us_Panel");
		Assert.Equal (Market, Engine.Url);
		Assert.Equal (1, Prefs.RateUs);
	}

	[Fact]
	public void ExitPanelAndQuit () {
		Do ("btn_Exit");
		Shown ("exit_Panel");
		Do ("btn_Exit_No");
		Shown ("-exit_Panel");
		Assert.False (Engine.QuitAsked);
		Do ("btn_Exit_Yes");
		Assert.True (Engine.QuitAsked);
		Engine.QuitAsked = false;
		Do ("Quit");
		Assert.True (Engine.QuitAsked);
	}

	[Fact]
	public void RemoveAdsAsksTheStoreWhichAnswersUnpaid () {
		Do ("btn_Remove_Ads");
		Assert.Contains ("remove-ads purchase not paid", log.ToString ());
	}

	[Fact]
	public void EveryMenuButtonPlaysTheClick () {
		var clip = Engine.Components.OfType<MainMenuScript> ().Single ().BtnClickClip;
		// Public methods declared on MainMenuScript whose names contain '_' are taken as the
		// button handlers.
		foreach (var m in typeof (MainMenuScript).GetMethods (BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where (m => m.Name.Contains ('_'))) {
			// Cleared before each click, so a clip left by an earlier button cannot make the check
			// pass.
			Engine.Playing = null;
			Do (m.Name);
			Assert.Same (clip, Engine.Playing);
		}
	}

	[Fact]
	public void GameTypeStartsOnNormal () {
		Prefs.Days = 4; Prefs.CurrentDays = 2;
		Engine.Load ("MainMenu");
		// Start must turn 4 stored days and 2 current days into the normal setting of 3 days with
		// the count at 0.
		Assert.True (Prefs.Days == 3 && Prefs.CurrentDays == 0);
		Shown ("-DiscPanel[0] DiscPanel[1] -DiscPanel[2]");
	}

	[Fact]
	public void DifficultyButtonsStoreDaysAndShowTheirPanel () {
		foreach (var (click, days, panels) in new[] { ("BtnHard", 2, "DiscPanel[0] -DiscPanel[1] -DiscPanel[2]"),
			("BtnNormal", 3, "-DiscPanel[0] DiscPanel[1] -DiscPanel[2]"), ("BtnEasy", 4, "-DiscPanel[0] -DiscPanel[1] DiscPanel[2]") }) {
			Do (click);
			Assert.Equal (days, Prefs.Days);
			Shown (panels);
		}
	}

	[Fact]
	public void FreeModeLoadsTheLevel () {
		// Taken before the click, since the load that follows rebuilds Engine.Objects and Find
		// would then search the new scene.
		var loading = Find ("LoadingPanel");
		Do ("BtnFreeMode");
		Assert.True (loading.activeSelf && Prefs.GameMode == 1);
		// The click sets Engine.Next and the frame after the line performs the load.
		Assert.Equal ("GamePlay", Engine.Scene);
	}

	[Fact]
	public void ChallengeModeOpensLevelSelection () {
		// GameTypePanel starts hidden, so it is shown by hand to check that the button hides it.
		Find ("GameTypePanel").SetActive (true);
		Do ("BtnChallengeMode");
		Assert.Equal (2, Prefs.GameMode);
		Shown ("LeveSelectionPanel -GameTypePanel");
	}

	[Fact]
	public void BackShowsTheMenu () {
		Find ("GameTypePanel").SetActive (true);
		// btn_help hides MainMenu first, so BtnBack itself must show it again.
		Do ("btn_help, BtnBack");
		Shown ("MainMenu -GameTypePanel");
	}

	[Fact]
	public void ContinueShowsTipsThenLoading () {
		Find ("GameTypePanel").SetActive (true);
		Do ("Btn_Conti_Mode");
		Shown ("-GameTypePanel tipsPanel -LoadingPanel");
		Do ("Btn_Conti_Tips");
		Shown ("LoadingPanel");
	}

	[Fact]
	public void FreeModeVideoRewardUnlocksFreeMode () {
		Do ("FreeModeVideoSuccess");
		Assert.Equal (1, Prefs.FreeModeVideo);
		Shown ("btnFreeMode -btnFreeModeVideo");
	}

	[Fact]
	public void LevelStartShowsTheSelectedPlayerAndCoins () {
		Prefs.Itemselected = 1; Prefs.Coins = 70;
		// Flags, audio and timeScale are set to their end-of-level values before the load, so the
		// level's Start must reset them.
		GameManager.isGameOver = GameManager.isLevelComplete = AudioListener.pause = true;
		Time.timeScale = 0;
		Engine.Load ("GamePlay");
		// Itemselected 1 selects the second of the two Players objects.
		Shown ("Players[1] -Players[0]");
		Assert.False (GameManager.isGameOver || GameManager.isLevelComplete || AudioListener.pause);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal ("70", Text ("coinsText"));
		Prefs.Coins = 80;
		Engine.Frame ();
		Assert.Equal ("80", Text ("coinsText"));
	}

	[Fact]
	public void LevelCompleteShowsOnceAfterTwoSeconds () {
		Engine.Load ("GamePlay");
		// Game time after the flag is set: its own frame gives 0.1 s and wait 1.8 brings it to 1.9
		// s; wait 0.2 then runs two frames to 2.1 s.
		Do ("GameManager.isLevelComplete=true, wait 1.8");
		Shown ("-LevelComplete GamePlayPanel");
		Do ("wait 0.2");
		Shown ("LevelComplete " + LevelUI);
		Assert.Equal (0, Time.timeScale);
		// Two parts after splitting means "Level Complete" was logged exactly once, though frames
		// kept running after the panel appeared.
		Assert.Equal (2, log.ToString ().Split ("Level Complete").Length);
	}

	[Fact]
	public void GameOverShowsAfterFiveSeconds () {
		Engine.Load ("GamePlay");
		// As above: 4.9 s of game time after the flag, then 5.1 s after wait 0.2.
		Do ("GameManager.isGameOver=true, wait 4.8");
		Shown ("-GameOver GamePlayPanel");
		Do ("wait 0.2");
		Shown ("GameOver " + LevelUI);
		Assert.True (AudioListener.pause && Time.timeScale == 0);
	}

	[Fact]
	public void PauseStopsGameTimeAndResumeRestartsIt () {
		Engine.Load ("GamePlay");
		// With timeScale 0 every frame has deltaTime 0, so wait 6 adds no game time and GameOver
		// must stay hidden.
		Do ("GameManager.isGameOver=true, btn_pause, wait 6");
		Shown ("pausePanel -GamePlayPanel -Controlfreak -GameOver");
		Assert.True (AudioListener.pause && Time.timeScale == 0);
		Do ("btn_resume");
		Shown ("-pausePanel GamePlayPanel Controlfreak");
		Assert.False (AudioListener.pause);
		// After resume game time runs again, and 5 s is enough for the game-over delay to pass.
		Do ("wait 5");
		Shown ("GameOver");
	}

	[Fact]
	public void NextAndSkipVideoRaiseTheLevelAndReload () {
		Engine.Load ("GamePlay");
		// Level starts at 0 in the fresh prefs, so each click raises it by one; NotSame shows that
		// the scene was built anew.
		foreach (var (click, level) in new[] { ("btn_Next", 1), ("SuccessSkipVideo", 2) }) {
			var old = Find ("GameManager");
			Do (click);
			Assert.Equal (level, Prefs.Level);
			Assert.Equal ("GamePlay", Engine.Scene);
			Assert.NotSame (old, Find ("GameManager"));
		}
	}

	[Fact]
	public void ReplayReloadsAndMainMenuLeaves () {
		Engine.Load ("GamePlay");
		var old = Find ("GameManager");
		Do ("btn_Replay");
		Assert.NotSame (old, Find ("GameManager"));
		Do ("btn_MainMenu");
		Assert.Equal ("MainMenu", Engine.Scene);
		// Neither replaying nor going back to the menu may change the stored level.
		Assert.Equal (0, Prefs.Level);
	}

	[Fact]
	public void RatePromptOnLevelComplete () {
		Engine.Load ("GamePlay");
		// RateUsPanel starts hidden, so it is shown by hand before each button.
		Find ("RateUsPanel").SetActive (true);
		Do ("btnRateLatter");
		Shown ("-RateUsPanel LevelComplete");
		Assert.True (AudioListener.pause && Engine.Url == null && Prefs.RateUs == 0);
		Find ("RateUsPanel").SetActive (true);
		Do ("btn_Rate");
		Shown ("-RateUsPanel LevelComplete");
		Assert.Equal (Market, Engine.Url);
		Assert.Equal (1, Prefs.RateUs);
	}

	[Fact]
	public void HulkShowsTheFirstPlayer () {
		Engine.Load ("GamePlay");
		Find ("Players[0]").SetActive (false);
		Find ("Controlfreak").SetActive (false);
		Do ("Hulk");
		Shown ("Players[0] Controlfreak");
	}

	[Fact]
	public void CameraCirclesThePlayerInGameTime () {
		Engine.Load ("GamePlay");
		var cam = Find ("MMHulkCamera").transform;
		// 30 frames of 0.1 s are 3 s of game time; the assertions expect a quarter turn about the
		// up axis, which RotateAround makes from (0, 0, 10) to (10, 0, 0).
		for (int i = 0; i < 30; i++) Engine.Frame ();
		Assert.Equal (10, cam.position.x, 3);
		Assert.Equal (0, cam.position.z, 3);
		var at = cam.position;
		// Pause sets timeScale to 0, so the frames of the wait must leave the camera exactly where
		// it was.
		Do ("btn_pause, wait 2");
		Assert.Equal (at, cam.position);
	}

	[Fact]
	public void PreferencesLastInThePrefsFile () {
		var all = typeof (Preferences).GetProperties ();
		// The values i + 5 are nonzero and different, so none can pass as the default 0 or as
		// another property's value.
		for (int i = 0; i < all.Length; i++) all[i].SetValue (Prefs, i + 5);
		var lines = File.ReadAllLines (PlayerPrefs.Path);
		// PlayerPrefs writes one Name=value line per key, so each property must appear under its
		// own name.
		for (int i = 0; i < all.Length; i++) Assert.Contains (all[i].Name + "=" + (i + 5), lines);
	}
}
