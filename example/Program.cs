using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scenes, built as the inspector wires them: each GameObject, Text and array field gets an object named after it.
public static class Scenes {
	static readonly string[] Shown = { "MainMenu", "btnFreeModeVideo", "GamePlayPanel", "Controlfreak", "BloodFactor", "throwInjectioUI" };
	static readonly Dictionary<string, string> Same = new Dictionary<string, string> {
		["GameType"] = "GameTypePanel", ["LevelSelection"] = "LeveSelectionPanel", ["ItemSelection"] = "ItemSelectionPanel", ["PlayerOBJ"] = "Players[0]" };

	public static void Register () {
		Engine.Scenes = new (string, Action)[] { ("MainMenu", MainMenu), ("GamePlay", GamePlay) };
	}

	public static void MainMenu () {
		Add<MainMenuScript> (new GameObject ("MainMenuScript")).BtnClickClip = new AudioClip { name = "BtnClickClip" };
		Add<GameTypeMain> (Obj ("GameTypePanel")).FreeModeScene = "GamePlay";
	}

	public static void GamePlay () {
		Add<GameManager> (new GameObject ("GameManager"));
		var cam = Add<MMHulkCamera> (new GameObject ("MMHulkCamera"));
		cam.speed = 30;
		cam.transform.position = new Vector3 (0, 0, 10);
	}

	static GameObject Obj (string name) {
		// Maps a field name to the object name the scene uses, so GameType is filled with
		// GameTypePanel; PlayerOBJ becomes Players[0], the same object as the first element of a
		// Players array.
		name = Same.GetValueOrDefault (name, name);
		var o = Engine.Objects.Find (g => g.name == name) ?? new GameObject (name);
		// The active state is set again on every lookup, so an object that a script has shown
		// becomes hidden once more if a later script field names it and it is not in Shown.
		o.SetActive (Shown.Contains (name));
		return o;
	}

	static T Add<T> (GameObject on) where T : MonoBehaviour, new() {
		var s = on.AddComponent<T> ();
		foreach (var f in typeof (T).GetFields ())
			if (f.FieldType == typeof (GameObject)) f.SetValue (s, Obj (f.Name));
			else if (f.FieldType == typeof (Text)) f.SetValue (s, new GameObject (f.Name).AddComponent<Text> ());
			else if (f.FieldType == typeof (GameObject[])) f.SetValue (s, Enumerable.Range (0, f.Name == "Players" ? 2 : 3).Select (i => Obj (f.Name + "[" + i + "]")).ToArray ());
		return s;
	}
}

// Plays Unity's part: reads a line (a button's method, Escape, wait S or Type.field=value), runs a frame, prints the state.
public static class Host {
	public static void Main () {
		Scenes.Register ();
		Engine.Load ("MainMenu");
		Console.WriteLine (Status ());
		for (string line; !Engine.QuitAsked && (line = Console.ReadLine ()) != null;) Do (line.Trim ());
	}

	public static void Do (string line) {
		try {
			if (line == "Escape") Engine.Keys.Add (KeyCode.Escape);
			else if (line.StartsWith ("wait ")) for (var n = Math.Round (float.Parse (line[5..]) / Engine.FrameTime); n > 1; n--) Engine.Frame ();
			else if (line.Contains ('=')) {
				var p = line.Split ('.', '=');
				// A line such as GameManager.isLevelComplete=true splits into type, field and
				// value; the type is looked up in the game's assembly and the field must be
				// static, since it is set on null.
				var f = typeof (GameManager).Assembly.GetType (p[0]).GetField (p[1]);
				f.SetValue (null, Convert.ChangeType (p[2], f.FieldType));
			} else {
				// The first script in creation order that declares or inherits a public method of
				// that name wins, and the method is called with no arguments.
				var s = Engine.Components.OfType<MonoBehaviour> ().FirstOrDefault (c => c.GetType ().GetMethod (line) != null) ?? throw new MissingMethodException ("No script has " + line);
				s.GetType ().GetMethod (line).Invoke (s, null);
			}
		} catch (Exception e) { Console.WriteLine ("Error: " + (e.InnerException ?? e).Message); }
		Engine.Frame ();
		Console.WriteLine (Status ());
	}

	static string Status () => "[" + Engine.Scene + "] shown: " + string.Join (" ", Engine.Objects.Where (o => o.activeSelf).Select (o => o.name))
		+ " | " + string.Join (" ", Engine.Components.OfType<Text> ().Select (t => t.gameObject.name + "=\"" + t.text + "\""))
		+ " | timeScale " + Time.timeScale + (AudioListener.pause ? ", audio paused | " : ", audio on | ")
		+ string.Join (" ", typeof (Preferences).GetProperties ().Select (p => p.Name + "=" + p.GetValue (Preferences.Instance)));
}
