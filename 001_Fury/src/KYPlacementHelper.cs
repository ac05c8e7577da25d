/*
 * Places the object at x = screen aspect times height plus offset, on Awake or when update is
 * called; 16:9 with height -5 and offset 0 gives about -8.89.
 */
using UnityEngine;

public class KYPlacementHelper : MonoBehaviour {
    public float offset;
    public int height = -5;

	// Use this for initialization
	void Awake () {
        transform.position = new Vector3((((float) Screen.width) / Screen.height)*height + offset, transform.position.y, transform.position.z);
	}
    
	public void update () {
        transform.position = new Vector3((((float) Screen.width) / Screen.height)*height + offset, transform.position.y, transform.position.z);
	}
}
