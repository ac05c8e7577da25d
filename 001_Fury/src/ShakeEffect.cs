/*
 * Jiggles its object along x for about one second, then removes itself and restores the start
 * position.
 */
using UnityEngine;

public class ShakeEffect : MonoBehaviour {
	
    public int bbb;
    public Vector3 original;
	public float duration = 5f;
	public float effect = 0.5f;

	// Use this for initialization
	void Start () {
		original = this.transform.position;
        duration = 1;
	}
	
	// Update is called once per frame
	void Update () {

        // While paused, neither the jiggle nor the timer advances.
        if (Time.timeScale == 0)
            return;

		if (duration <= 0)
        {
			Destroy(this);
            this.transform.position = original;
        }
        else
        {
            duration -= Time.deltaTime;

            Vector3 temp = this.transform.position;

            // Seven-frame cycle: three frames of +effect, three of -effect, then one idle reset
            // frame; with 0.5 the object moves out 1.5 and back.
            if (bbb < 3)
            {
                temp.x += effect;
                bbb++; 
            }
            else if (bbb < 6)
            {
                temp.x -= effect;
                bbb++;
            }
            else if (bbb == 6)
            {
                bbb = 0;
            }
            this.transform.position = temp;
        }
	}
}
