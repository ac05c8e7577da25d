/*
 * Holds engagement and movement fields (target units, aggressor, movement vectors, sprite and HP
 * bar references) for other code to set and read; Start and Update do nothing.
 */
using UnityEngine;
using Fury.Behaviors;
using Fury.Controllers;
using Fury.Database;

public class KYController : MonoBehaviour {
    public Fury.Behaviors.Unit engageUnit;
    public Vector3 movementTarget = Vector3.zero;
    public PackedSprite spriteScript;
    public Fury.Behaviors.Unit aggressor;
    public int sss = 0;
    public GameObject HPBar;
    public Vector3 movement;
    public Fury.Behaviors.Unit nextEngageUnit;
    
    void Start() {
    }
    
    void Update() {
    }
}
