using UnityEngine;

public class MoveSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
        //Change the x position by 2 in an expo curve and loop back and forth indefinitely
        iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));	
	}
	
}
