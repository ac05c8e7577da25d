/*
 * Spins its object about y for duration seconds, then destroys the GameObject.
 */
using UnityEngine;

public class StunEffect : MonoBehaviour {

    public float duration;
	
	// Update is called once per frame
	void Update () {
        if (duration <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            duration -= Time.deltaTime;
            Vector3 temp = this.transform.eulerAngles;
            // Five degrees per frame, so the spin speed depends on frame rate.
            temp.y += 5;
            this.transform.eulerAngles = temp;
        }

       
	}

     
}
