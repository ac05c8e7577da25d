using Fury.Behaviors;
using Fury.Database;
using UnityEngine; using Unit = Fury.Behaviors.Unit;

public class PassiveDamageAura : PassiveAura {
	
	public override object OnBeginCast(Unit caster, Targetable target, Vector3 position) {
		TowerAgent agent = caster.gameObject.GetComponent<TowerAgent>() as TowerAgent;
		// Makes sure a level counter exists, so OnEndCast can read it without a missing-key error.
		if (!agent.dictionaryAuraLevel.ContainsKey(this.auraBuff)) {
			agent.dictionaryAuraLevel.Add(this.auraBuff, 0f);
		}
		return null;
	}

	public override void OnEndCast(object tag, Unit caster, Targetable target, Vector3 position) {
		TowerAgent agent = caster.gameObject.GetComponent<TowerAgent>() as TowerAgent;
		// Each finished cast raises the aura level by one and puts the buff again on every walking
		// unit the caster's owner has.
		float num = agent.dictionaryAuraLevel[this.auraBuff] + 1f;
		agent.dictionaryAuraLevel[this.auraBuff] = num;
		foreach (Commander current in Manager.Instance.Commanders) {
			foreach (Unit current2 in current.Units) {
				if (current2.Owner == caster.Owner) {
					if (current2.gameObject.GetComponent<WalkableAgent>()) {
						current2.AddStatus(this.auraBuff, current2);
					}
				}
			}
		}
	}
	
}
