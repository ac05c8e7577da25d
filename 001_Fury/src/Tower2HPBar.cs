using UnityEngine;
using Fury.Database;

/// <summary>
/// Empty behaviour; Start and Update do nothing.
/// </summary>
public class Tower2HPBar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
