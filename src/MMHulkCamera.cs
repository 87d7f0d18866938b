using UnityEngine;

/// <summary>
/// Circles the camera around PlayerOBJ on the world Y axis.
/// </summary>
public class MMHulkCamera : MonoBehaviour {
    public float speed;
    public GameObject PlayerOBJ;
    // Use this for initialization
	void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
        // speed is in degrees per second; for example, 30 takes 12 seconds per full turn, and a
        // negative value reverses direction.
        transform.RotateAround(PlayerOBJ.transform.position, Vector3.up, speed * Time.deltaTime);
    }
}
