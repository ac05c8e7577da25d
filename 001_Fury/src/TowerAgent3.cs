/*
 * Drives a player's archer tower. It registers one static instance per owner and keeps the HP bar
 * and the top archer's animation in step with the tower's weapon. It also fires timed abilities
 * from a cooldown table and chases the nearest walking enemy within 30 units. WWaveManager looks
 * the tower up by player index through getInstanceForIndex, so Start must have run before that
 * lookup finds it.
 */
using UnityEngine;
using Fury;
using Fury.Controllers; using Fury.Behaviors;
using System.Collections.Generic;

public class TowerAgent3 : KYTowerAgent {
	

	public static TowerAgent3 instance1;
	public static TowerAgent3 instance2;

	public Dictionary<Fury.Database.Ability, float> dictionaryAbilityLevel 
		= new Dictionary<Fury.Database.Ability, float>();
	
	public  Dictionary<Fury.Database.Ability, float> dictionaryAbilityCooldown 
		= new Dictionary<Fury.Database.Ability, float>();


	public override void Start() {
		base.Start();
		// Owner 0 fills instance1 and any other owner fills instance2, which matches
		// getInstanceForIndex. The HP bar is then placed 15 units above that owner's top archer.
		if (unit.Owner.Identifier == 0) {
			instance1 = this;
		} else {
			instance2 = this;
		}
		HPBar.transform.position = GameController.instance.topArcher[unit.Owner.Identifier].transform.position + 
			new Vector3(0, 15, 0);
	}
	
	/// <summary>
	/// Any index other than 0, negatives included, returns instance2, which stays null until a
	/// tower with such an owner has started.
	/// </summary>
	public static TowerAgent3 getInstanceForIndex(int index) {
		if (index == 0) {
			return TowerAgent3.instance1;
		} else { 
			return TowerAgent3.instance2;
		}
	}
	
	public override void Update() {
		base.Update();
		
		// Once the game has ended (isEnd 10), the tower is ordered to hold its own position every
		// frame and nothing below runs.
		if (GameController.instance.isEnd == 10) {
			unit.Order(this.transform.position);
			return;
		}
		
		if (unit != null && unit.Controllers.VitalityController.Health > 0) {
			if (!isBah) {
				unit.Controllers.VitalityController.Health 
					= unit.Controllers.VitalityController.MaxHealth; 
				isBah = true;
			}
			
			if (HPBar) {
				VitalityController controller = unit.Controllers.VitalityController;
				float health = controller.Health;
				float maxHealth = controller.MaxHealth;
				HPBar.percent = health / maxHealth;
			}
			
			if(unit.State == UnitStates.AttackingUnit) {
				SkeletonAnimation archer = GameController.instance.topArcher[unit.Owner.Identifier];
				// SetAnimation is called only when the current clip differs, so a running clip is
				// not restarted every frame. When the weapon is neither attacking nor cooling
				// down, the archer keeps whatever clip it was playing.
				if(isWeaponAttacking() == true) {
					if (archer.state.Animation == null || 
						!(archer.state.Animation.Name == "attack")) {
						archer.state.SetAnimation("attack", false);
					}
				} else if (isWeaponCD() == true) {
					if (archer.state.Animation == null || 
						!(archer.state.Animation.Name == "standby")) {
						archer.state.SetAnimation("standby", false);
					}
				}
			}
			
			// The keys are copied first so the loop can write new values without enumerating the
			// dictionary it changes. Each ability ticks down by the frame time. When it would
			// reach zero, it is queued with the tower unit as the sole caster and reset to its
			// CastCooldown. For example, 0.01 left with a 0.016 s frame fires, while 2.0 becomes
			// 1.984.
			List<Unit> units = new List<Unit>();
			units.Add(unit);
			List<Fury.Database.Ability> listAbility = new List<Fury.Database.Ability>();
			foreach (Fury.Database.Ability abilityKey in this.dictionaryAbilityCooldown.Keys) {
				listAbility.Add(abilityKey);
			}
			
			foreach (Fury.Database.Ability ability in listAbility) {
				float cooldown = this.dictionaryAbilityCooldown[ability];
				if (cooldown - Time.deltaTime <= 0) {
					Hud.QueueAbility(ability, units);
					this.dictionaryAbilityCooldown[ability] = ability.CastCooldown;
				} else {
					this.dictionaryAbilityCooldown[ability] = cooldown - Time.deltaTime;
				}
			}

			if(unit.State != UnitStates.AttackingUnit) {
				// Candidates come from this tower's nearby list and from the same player's
				// TowerAgent2 list. Only WalkableAgents strictly closer than 30 count, and the
				// nearest one wins. The order is issued only when it changes the weapon target.
				float nearestDistance = 30f;

				Unit target = null;
				List<KYAgent> list = new List<KYAgent>();
				list.AddRange(arrayNearbyEnemyAgent);
				list.AddRange(TowerAgent2.getInstanceForIndex(unit.Owner.Identifier).arrayNearbyEnemyAgent);
				float distance;
				foreach(KYAgent ka in list) {
					
					WalkableAgent wal = ka as WalkableAgent;
					distance = (transform.position - ka.transform.position).magnitude;
					if(wal != null && distance < nearestDistance) { 
						target = ka.unit;
						nearestDistance = distance;
					}
				}
				if(target != null && unit.Controllers.WeaponController.Target != target) {
					unit.Order(target);
				}
			} else {
				// A target that moves more than 30 units from the tower is dropped by ordering the
				// tower back to its own position.
				if((unit.Controllers.WeaponController.Target.transform.position 
					- this.transform.position).magnitude > 30) {
					unit.Order(this.transform.position);
				}
			}
		}
	}
}
