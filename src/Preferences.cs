using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// The game's saved values, each kept in PlayerPrefs under its own name, so they last across scene
/// loads and restarts.
/// </summary>
public class Preferences {
	public static readonly Preferences Instance = new Preferences ();

	public int Coins { get => Get (); set => Set (value); }
	public int Level { get => Get (); set => Set (value); }
	public int Itemselected { get => Get (); set => Set (value); }
	public int RateUs { get => Get (); set => Set (value); }
	public int Days { get => Get (); set => Set (value); }
	public int CurrentDays { get => Get (); set => Set (value); }
	public int GameMode { get => Get (); set => Set (value); }
	public int FreeModeVideo { get => Get (); set => Set (value); }

	int Get ([CallerMemberName] string key = "") => PlayerPrefs.GetInt (key);
	void Set (int value, [CallerMemberName] string key = "") { PlayerPrefs.SetInt (key, value); }

	public bool CheckInternetConnectivity () {
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
