/*
 * Applies an instant hit: it spawns the hit effect at the target, parents it so it follows the
 * target, then deals a third of the weapon's Damage.
 */
using Fury.Database;
using UnityEngine;
using Fury;
using Fury.Behaviors; using Unit = Fury.Behaviors.Unit;

public class InstantHitWeapon : Weapon
{
	public GameObject HitEffect;

	public override void OnAttackComplete(Unit attacker, Unit target)
	{
		GameObject o = Instantiate(HitEffect) as GameObject;
		o.transform.position = target.transform.position;
		o.transform.parent = target.transform;

		target.ModifyHealth(-Damage / 3, attacker, this);
	}
}
