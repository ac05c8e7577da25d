/*
 * Shakes its object sideways for about one second while showing a red-tinted overlay found by
 * name, then puts the object back and hides the overlay.
 */
using UnityEngine;

public class ArmageddonEffect : MonoBehaviour {
	
    public int bbb;
    public Vector3 original;
	public float duration = 5f;
	public float effect = 0.5f;

	// Use this for initialization
	void Start () {
		original = this.transform.position;
        // Overrides the serialized 5, so the effect always lasts about one second.
        duration = 1;
        GameObject.Find("overlayscreen2(Clone)").renderer.enabled = true;
        GameObject.Find("overlayscreen2(Clone)").renderer.material.color = Color.red;
	}
	
	// Update is called once per frame
	void Update () {
        if (duration <= 0)
        {
            // Destroy removes only this component, and only at the end of the frame, so the lines
            // below still run and restore the position and overlay.
            Destroy(this);
            this.transform.position = original;
            GameObject.Find("overlayscreen2(Clone)").renderer.enabled = false;
            GameObject.Find("overlayscreen2(Clone)").renderer.material.color = Color.black;
        }
        else
        {
            duration -= Time.deltaTime;

            Vector3 temp = this.transform.position;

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
