using UnityEngine;

public class RotateSample : MonoBehaviour {

	// Use this for initialization
	void Start () {
        //Change the x rotation by 0.25 with a back ease and loop back and forth indefinitely
        iTween.RotateBy(gameObject, iTween.Hash("x", 0.25, "easeType", "easeInOutBack", "loopType", "pingPong", "delay", .4));	
	}
	
}
