// Stand-in for the Unity engine: only the members the game's scripts, the example and the tests call.
// No renderer, browser, player or sound device: OpenURL, Quit and AudioSource.Play record what was asked.
// Engine is the engine's own part that the host (the example) drives: scenes, frames, keys, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine {
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) {} }
	public class SerializeFieldAttribute : Attribute {}
	public enum KeyCode { Escape }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }
	public class AudioClip { public string name; }
	public class WaitForSeconds { public float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3 (0, 1, 0);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, double f) => new Vector3 ((float)(a.x * f), (float)(a.y * f), (float)(a.z * f));
	}

	public class Transform {
		public Vector3 position;
		// Turns position about the axis (a unit vector) through point, by angle degrees (Rodrigues' formula).
		public void RotateAround (Vector3 point, Vector3 axis, float angle) {
			double a = angle * Math.PI / 180, c = Math.Cos (a);
			var v = position - point;
			var cross = new Vector3 (axis.y * v.z - axis.z * v.y, axis.z * v.x - axis.x * v.z, axis.x * v.y - axis.y * v.x);
			position = point + v * c + cross * Math.Sin (a) + axis * ((axis.x * v.x + axis.y * v.y + axis.z * v.z) * (1 - c));
		}
	}

	public class GameObject {
		public string name;
		public bool activeSelf { get; private set; } = true;
		public Transform transform = new Transform ();
		public GameObject (string name) { this.name = name; Engine.Objects.Add (this); }
		/// <summary>
		/// Only the flag is set here; Unity also sends OnEnable or OnDisable to the object's
		/// scripts.
		/// </summary>
		public void SetActive (bool value) { activeSelf = value; }
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			Engine.Components.Add (c);
			return c;
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine (IEnumerator routine) { Engine.Run (routine); }
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public void Play () { Engine.Playing = clip; Debug.Log ("Play " + clip?.name); }
	}

	public static class Time { public static float timeScale = 1, deltaTime; }
	public static class AudioListener { public static bool pause; }
	public static class Debug { public static void Log (object message) { Console.WriteLine (message); } }
	public static class Input { public static bool GetKeyDown (KeyCode key) => Engine.Keys.Contains (key); }

	public static class Application {
		/// <summary>
		/// A fixed value here, where Unity gives the app's identifier from the build settings.
		/// </summary>
		public static string identifier = "com.samplestudio.game";
		static NetworkReachability? reachability;
		public static NetworkReachability internetReachability {
			get => reachability ?? (NetworkInterface.GetIsNetworkAvailable () ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
			// The setter lets tests pin the value; Unity's internetReachability is read-only.
			set => reachability = value;
		}
		public static int loadedLevel => Array.FindIndex (Engine.Scenes, s => s.name == Engine.Scene);
		public static void LoadLevel (int index) { Engine.Next = Engine.Scenes[index].name; }
		public static void LoadLevel (string name) { Engine.Next = name; }
		public static void OpenURL (string url) { Engine.Url = url; Debug.Log ("OpenURL " + url); }
		public static void Quit () { Engine.QuitAsked = true; Debug.Log ("Quit"); }
	}

	// Ints kept in a text file, one key=value a line, so they last between runs.
	public static class PlayerPrefs {
		public static string Path = "PlayerPrefs.txt";
		static Dictionary<string, int> Read () => !File.Exists (Path) ? new Dictionary<string, int> () :
			File.ReadAllLines (Path).Where (l => l.Contains ('=')).Select (l => l.Split ('=')).ToDictionary (p => p[0].Trim (), p => int.Parse (p[1]));
		public static int GetInt (string key) => Read ().TryGetValue (key, out var v) ? v : 0;
		/// <summary>
		/// Reads and rewrites the whole file on every call, where Unity keeps values in memory and
		/// writes them to disk on Save or quit.
		/// </summary>
		public static void SetInt (string key, int value) {
			var all = Read ();
			all[key] = value;
			File.WriteAllLines (Path, all.Select (p => p.Key + "=" + p.Value));
		}
	}

	public static class Engine {
		public static (string name, Action build)[] Scenes;
		public static string Scene, Next, Url;
		public static bool QuitAsked;
		public static AudioClip Playing;
		public static float FrameTime = 0.1f;
		public static List<GameObject> Objects = new List<GameObject> ();
		public static List<Component> Components = new List<Component> ();
		public static HashSet<KeyCode> Keys = new HashSet<KeyCode> ();
		static double now;
		static List<(IEnumerator routine, double until)> routines = new List<(IEnumerator, double)> ();

		// Drops the old scene, has the host build the named one, then calls each script's Start.
		public static void Load (string name) {
			Objects.Clear (); Components.Clear (); routines.Clear ();
			Scene = name;
			Array.Find (Scenes, s => s.name == name).build ();
			Call ("Start");
		}

		// One frame: Update on each script, then the coroutines whose wait (in game time) is over, then a pending scene load.
		public static void Frame () {
			Time.deltaTime = FrameTime * Time.timeScale;
			now += Time.deltaTime;
			Call ("Update");
			var due = routines.FindAll (r => now >= r.until - 1e-6);
			routines.RemoveAll (due.Contains);
			due.ForEach (r => Run (r.routine));
			Keys.Clear ();
			var next = Next;
			Next = null;
			if (next != null) Load (next);
		}

		internal static void Run (IEnumerator routine) {
			if (routine.MoveNext ()) routines.Add ((routine, now + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		/// <summary>
		/// Calls the method on scripts of inactive objects too, where Unity skips Start and Update
		/// for them; Awake and OnEnable are never called here.
		/// </summary>
		static void Call (string method) {
			foreach (var s in Components.OfType<MonoBehaviour> ().ToList ())
				try { s.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (s, null); }
				catch (TargetInvocationException e) { Debug.Log (e.InnerException.GetType ().Name + ": " + e.InnerException.Message); }
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager { public static void LoadScene (string sceneName) { Application.LoadLevel (sceneName); } }
}
