/*
 * A weapon type with arrow, shoot and hit effect prefabs and a projectile speed, whose
 * attack-complete override has an empty body.
 */
using Fury.Behaviors;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

using UnityEngine;

class RangedWeapon : Weapon
{
    public GameObject ArrowPrefab;
    public GameObject ShootEffect;
    public GameObject HitEffect;
    public float Speed = 20.0f;

    TowerController tCtrl;

    public override void OnAttackComplete(Unit attacker, Unit target)
    {
    }
}
