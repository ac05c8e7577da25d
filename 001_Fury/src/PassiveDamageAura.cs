/*
 * Stacking aura: the begin cast registers auraBuff at level 0 in the caster's TowerAgent. Each end
 * cast raises that level by one and adds auraBuff to every unit with a WalkableAgent that shares
 * the caster's owner.
 */
using Fury.Behaviors;
using Fury.Database;
using UnityEngine; using Unit = Fury.Behaviors.Unit;

public class PassiveDamageAura : PassiveAura {
	
	public override object OnBeginCast(Unit caster, Targetable target, Vector3 position) {
		TowerAgent agent = caster.gameObject.GetComponent<TowerAgent>();
		if (!agent.dictionaryAuraLevel.ContainsKey(this.auraBuff)) {
			agent.dictionaryAuraLevel.Add(this.auraBuff, 0f);
		}
		return null;
	}

	public override void OnEndCast(object tag, Unit caster, Targetable target, Vector3 position) {
		TowerAgent agent = caster.gameObject.GetComponent<TowerAgent>();
		// Depends on OnBeginCast having added the key first; the level goes 0, 1, 2 across casts.
		float level = agent.dictionaryAuraLevel[this.auraBuff] + 1f;
		agent.dictionaryAuraLevel[this.auraBuff] = level;
		foreach (Commander commander in Manager.Instance.Commanders) {
			foreach (Unit unit in commander.Units) {
				if (unit.Owner == caster.Owner) {
					if (unit.gameObject.GetComponent<WalkableAgent>()) {
						unit.AddStatus(this.auraBuff, unit);
					}
				}
			}
		}
	}
	
}
