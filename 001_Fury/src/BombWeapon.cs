/*
 * Declares a Weapon with prefab, shoot effect, projectile speed and blast radius values set in the
 * inspector.
 */
using UnityEngine;
using JetFighter;
using Fury.Database;
using Fury;
using Fury.Behaviors; using Unit = Fury.Behaviors.Unit;

class BombWeapon : Weapon
{
	public GameObject ArrowPrefab;
	public GameObject ShootEffect;

	public float Speed = 20;
	public float BlastRadius = 10;

	public override void OnAttackComplete(Unit attacker, Unit target)
	{
	}

}
