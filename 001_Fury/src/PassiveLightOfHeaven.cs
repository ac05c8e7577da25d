/*
 * Tower ability that, on its first begin cast, registers itself in TowerAgent3 with level 0 and
 * its CastCooldown. Each end cast deals 30 damage to the first WalkableAgent unit of every
 * commander other than the caster's owner, spawning Effect there when one is set.
 */
using Fury.Behaviors;
using Fury.Database;
using UnityEngine; using Unit = Fury.Behaviors.Unit;

public class PassiveLightOfHeaven : Ability {

	public override object OnBeginCast(Unit caster, Targetable target, Vector3 position) {
		TowerAgent3 towerAgent = caster.gameObject.GetComponent<TowerAgent3>();
		// Both dictionaries are filled together, so they always hold the same keys.
		if (!towerAgent.dictionaryAbilityLevel.ContainsKey(this)) {
			towerAgent.dictionaryAbilityLevel.Add(this, 0f);
			towerAgent.dictionaryAbilityCooldown.Add(this, CastCooldown);
		}
		return null;
	}

	public override void OnEndCast(object tag, Unit caster, Targetable target, Vector3 position) {
		// process other buildings.
		foreach (Commander commander in Manager.Instance.Commanders) {
			if (commander != caster.Owner) {
				foreach (Unit unit in commander.Units) {
					if (unit.gameObject.GetComponent<WalkableAgent>()) {
						unit.ModifyHealth(-30, unit, this);
						if (Effect != null) {
							GameObject effect = GameObject.Instantiate(Effect) as GameObject;
							effect.transform.position = unit.transform.position;
						}
						// Stops after the first match, so each opposing commander loses 30 health
						// on at most one unit per cast.
						break; // there is only one unit to destroy each time
					}
				}
			}
		}
	}
	
}
