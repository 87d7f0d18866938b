using UnityEngine;

/// <summary>
/// The three arrays are matched by index in the inspector: level, player and spawn point.
/// </summary>
public class levelManager : MonoBehaviour {


	[Header("Level To Active")]
	public GameObject[] Levels;

	[Header("Players")]
	public GameObject[] Players;

	[Header("Spawning points Players")]
	public GameObject[] spawningPoints;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
