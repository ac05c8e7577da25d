/*
 * Component holding two float and two int public fields; it runs no logic.
 */
using UnityEngine;

public class Expbar : MonoBehaviour {
    public float curr,target;
    public int cl, tl;
	void Start () {
	
	}
	
	void Update () {
	
	}
}
