using UnityEngine;
using Fury; using Fury.Behaviors; using Ability = Fury.Database.Ability;

// 가구리핀 전용 직업특성 : 함성. 
public class ActiveGriffinShout : Ability, AISkillInterface {
	public ActiveGriffinShout () { }
	
	override public object OnBeginCast(Unit caster, Targetable target, Vector3 position) {
		KYAgent agent = caster.gameObject.GetComponent<KYAgent>();
		agent.sprite.DoAnim("shout", true);
		
		KYAgent.AbilityWrapper abilityWrapper = agent.abilityForAbilityWrapper(this);
		// The cooldown restarts as soon as casting begins, not when the effect lands.
		abilityWrapper.cooldown = abilityWrapper.fixedCooldown;
		abilityWrapper.cooldownLeft = abilityWrapper.cooldown;
		
		return null;
	}
	
	override public void OnEndCast(object tag, Unit caster, Targetable target, Vector3 position) {
		KYAgent agent = caster.gameObject.GetComponent<KYAgent>();
		
		int damage = agent.unit.Controllers.WeaponController.Properties.Damage; // 별도의 데미지 계산없음. 무기공격력을 그대로 사용.
		
		Vector3 myPos = agent.transform.position;
		
		bool onHitSide = false;
		foreach (KYAgent enemy in agent.arrayNearbyEnemyAgent) {
			onHitSide = false;
			// An enemy to the left is hit only when winding is 1, one to the right only when
			// winding is 0. An enemy at exactly the same x is never hit.
			if (myPos.x > enemy.transform.position.x) {
				if ( agent.sprite.winding == 1 ) { // 오른쪽 향해있을 때
					onHitSide = true;
				}
			} else if (myPos.x < enemy.transform.position.x) {
				if ( agent.sprite.winding == 0 ) { // 왼쪽 향해있을 때
					onHitSide = true;
				}
			}
			
			if (onHitSide) {
				// Only enemies closer than 15 units are hit, and any object whose name contains
				// "Crystal" is skipped.
				if ((myPos - enemy.transform.position).magnitude < 15.0f) { // condition. temp value
					if (!enemy.gameObject.name.Contains("Crystal")) { // exception processing for crystal
						// ModifyHealth lowers health for a negative amount, so the weapon damage
						// is passed negated.
						enemy.unit.ModifyHealth(-damage, caster, this); // 표시되는 스킬의 데미지 정보에 따라 데미지 입히기, -를 붙이는 이유는 체력을 깎을때는 -가 붙어서 작동되도록 설정되어 있는 것 같음. 그래서 체력을 깎는 데미지는 -로 처리하면 됨.
					}
				}
			}
		}
		
		vt v = GameController.instance.poolVT.retrieve();
		v.sprite.SetCurFrame(3); // 충격파 이펙트가 나타나도록. 
		
		myPos = caster.transform.position;
		// The shockwave is raised by ten times the caster's Height above its position.
		myPos.y += caster.Properties.Height * 10;
		v.gameObject.transform.position = myPos;
	}
	
	public void aiExecute(KYAgent caster, KYAgent target) {
		// This fires only during the weapon's PostDelay, so the shout slots in after an attack. A
		// target that is not a WalkableAgent is ignored.
		if( caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay ) {
			if (target is WalkableAgent) { // only target. except for crystal.
				caster.unit.Order(this, null, Vector3.zero);
			}
		}
	}
	
	public void aiExecute(KYAgent caster) {
		if( caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay ) {
			caster.unit.Order(this, null, Vector3.zero);
		}
	}
}
