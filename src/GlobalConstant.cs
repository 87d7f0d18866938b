using UnityEngine;

/// <summary>
/// Static fields live for the whole run and outlast scene loads; nothing here resets them.
/// </summary>
public class GlobalConstant : MonoBehaviour {
	public static bool isGunStor;
	public static int watchVideo;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
