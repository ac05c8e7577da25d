/*
 * Keeps its object on follow's position each frame and destroys itself once follow is gone.
 */
using UnityEngine;

public class dummy : MonoBehaviour {

    public Transform follow;
	
	void Start () {

    }

	// Update is called once per frame
    void Update()
    {
        if (follow == null)
        {
            Destroy(this.gameObject);
            return;
        }
        this.transform.position = follow.position;
    }
}
