/*
 * Heals the caster and nearby walkable allies when the cast finishes. OnBeginCast puts the unit in
 * the casting state, plays the cast animation and sound, and restarts the cooldown from its fixed
 * value. OnEndCast derives one heal amount from the caster's level and applies it with a heal
 * effect. Both aiExecute overloads order the cast only during the weapon's post-delay state.
 */
using UnityEngine;
using Fury; using Fury.Behaviors; using Ability = Fury.Database.Ability;

// 하이프리 전용 치료. 치료량 = (10 * agent level) * 0.2.
public class ActiveHeal : Ability, AISkillInterface {
	public ActiveHeal () { }
	
	override public object OnBeginCast(Unit caster, Targetable target, Vector3 position) {
		KYAgent agent = caster.agent;
		agent.unit.State = UnitStates.CastingAbility;
		agent.sprite.DoAnim("cast", true);
		
		KYAgent.AbilityWrapper abilityWrapper = agent.abilityForAbilityWrapper(this);
		abilityWrapper.cooldown = abilityWrapper.fixedCooldown;
		// Set after cooldown so the countdown starts from the freshly reset value.
		abilityWrapper.cooldownLeft = abilityWrapper.cooldown;
		
		sfx.instance.play("priestHealing");
		return null;
	}
	
	override public void OnEndCast(object tag, Unit caster, Targetable target, Vector3 position) {
		if ((bool)caster) {
			// Works out to twice the level: level 3 gives 10 * 3 * 0.2 = 6.
			float healVal = 10.0f * caster.agent.level * 0.2f; // 0.2f 는 디폴트 퍼센트. (10.0f*level) 이 기존 기본 1레벨 회복량.
			Vector3 effectPos = new Vector3(0, 3, 0);  // 이펙트 위치
			
			foreach (KYAgent ally in caster.agent.arrayNearbyAllyAgent) {
				if ((bool)ally && ally is WalkableAgent) {
					// Allies farther than 15 units or already at full health get neither healing
					// nor an effect.
					if ( (caster.transform.position - ally.transform.position).magnitude < 15.0f && ally.unit.Controllers.VitalityController.HealthPercentage < 1.0f) {
						ally.unit.ModifyHealth( (int)healVal, caster, this);
						
						GameObject healEffect = GameController.instance.instantiateGO(GameController.instance.healPrefab);
						healEffect.transform.parent = ally.transform;
						healEffect.transform.localPosition = effectPos;
					}
				}
			}
		
			// The caster is healed without the distance or health checks used for allies.
			caster.ModifyHealth( (int)healVal, caster, this); // healVal 이 float 이기 때문에 int 변환해서 입력 처리할 것.
			
			GameObject casterHealEffect = GameController.instance.instantiateGO(GameController.instance.healPrefab);
			casterHealEffect.transform.parent = caster.transform;
			casterHealEffect.transform.localPosition = effectPos;
		}
	}
	
	public void aiExecute(KYAgent caster, KYAgent target) {
		if( caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay ) {
			caster.unit.Order(this, null, Vector3.zero);
		}
	}
	
	public void aiExecute(KYAgent caster) {
		if( caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay ) {
			caster.unit.Order(this, null, caster.transform.position);
		}
	}
}
