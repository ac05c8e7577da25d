/*
 * Holds its object at world identity rotation for duration seconds, then destroys the whole
 * GameObject; duration is set from outside.
 */
using UnityEngine;

public class FrostEffect : MonoBehaviour {

    public float duration;
	// Use this for initialization
	void Start () {
	
	}
	
	
	void Update () {
        if (duration <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            duration -= Time.deltaTime;
            this.transform.rotation = Quaternion.identity;
        }

       
	}

     
}
