/*
 * Fires a projectile from the attacker's "-turret" child and gives it a callback. On arrival the
 * callback deals full Damage and may trigger the attacker's passive attack abilities by chance.
 */
using UnityEngine;
using Fury.Behaviors;
using static KYAgent;

class RifleWeapon : Fury.Database.Weapon
{

	public override void OnAttackComplete(Unit attacker, Unit target)
	{
		Vector3 pos = attacker.transform.FindChild("-turret").position;
		GameObject o = GameController.instance.instantiateGO(GameController.instance.arrowGO, pos);
		o.transform.localScale = new Vector3(.02f, .2f, .2f);
		o.transform.eulerAngles = new Vector3(0, -90, 0);

		CurvedProjectile effect = o.AddComponent<CurvedProjectile>();
		effect.weapon = this;
		effect.attacker = attacker;
		effect.target = target;
		// Damage is not applied here; the projectile holds onArrived as its callback and carries
		// the attacker and target to it.
		effect.fp = new CurvedProjectile.FP(onArrived);
	}

	public void onArrived(Unit attacker, Unit target)
	{
		// Unity's bool check is false for destroyed objects, so nothing happens if either unit is
		// already gone.
		if (target && attacker)
		{
			target.ModifyHealth(-Damage, attacker, this);

			foreach (AbilityWrapper aw in attacker.agent.listAbilityWrapper)
			{
				if (aw.abilityType == AbilityType.PassiveAttack)
				{
					int chance = aw.dictionaryAbilityData["Val1"];
					int roll = UnityEngine.Random.Range(0, 100);

					// Val1 is a percent chance. With Val1 = 25, rolls 0 to 24 out of 0 to 99 pass,
					// which is 25 in 100. Each passive ability rolls on its own.
					if (roll < chance)
					{
						attacker.Order(aw.ability, target, Vector3.zero);
					}
				}
			} 
		}
	}
}
