/*
 * Controls a marching unit. Start sets its size, buffs, level, name, facing and a two-point route
 * to the far side. Each frame, Update syncs the HP bar and sprite animation, and chooses between
 * marching, attacking the enemy tower and retargeting nearby enemies. It also frees stalled moves,
 * rolls for active skills, and handles the end-of-game march and the death animation. prevPosition
 * is written at the end of Update, after isMoving and the stall check have compared against it.
 */
using UnityEngine;
using Fury;
using Fury.Controllers;
using Fury.Behaviors;
using Fury.Database; using Unit = Fury.Behaviors.Unit;
using Fury.Modifiers;
using Fury.Triggers;
using System.Collections.Generic;
using System.Linq;

public class WalkableAgent : KYAgent {
	
	public static int isMelee = 0;
	public static int isFlying = 1;
	public static int bounty = 2;
	public static int cost = 3;
	
	public Vector3 movementTarget;
	

	public bool isSpacing = false;

	public Vector3 target;
	public UnitStates state;
	public WeaponController.States stat;
	public bool isCD;

	/// <summary>
	/// Seconds left until the next skill roll. Start and every roll reset it to a random value.
	/// </summary>
	public float intervalSkill = 1;
	public float fixedIntervalSkill = 1;
	
	public List<Vector3> arrayWaypoint= new List<Vector3>();
	public int indexWaypoint;

	public override void Start() {
		base.Start();
		// Bosses are drawn at 1.5 times normal scale.
		if(isBoss) {
			Vector3 scale = this.transform.localScale;
			scale.x = 1.5f;
			scale.y = 1.5f;
			scale.z = 1.5f;
			this.transform.localScale = scale;
		}
		indexWaypoint = 0;
		unit.AddStatus (GameController.instance.levelBuff, this.unit);
		movementTarget = this.transform.position;
		
		
		// Owner 0 marches toward rightX and owner 1 toward leftX, keeping the spawn position's y
		// and z. Each unit gets a ring child placed one unit back on z, tinted red for owner 1.
		if (unit.Owner.Identifier == 0) {
			GameObject ring 
				= (Instantiate(GameController.instance.ringPrefab, Vector3.zero, Quaternion.identity)) as GameObject;
			ring.transform.parent = transform;
			Vector3 relativePosition = Vector3.zero + new Vector3(0, 0, -1);
			ring.transform.localPosition = relativePosition;
			movementTarget.x = LevelManager.instance.rightX;
			
		} else {
			GameObject ring 
				= (Instantiate(GameController.instance.ringPrefab2, Vector3.zero, Quaternion.identity)) as GameObject;
			ring.transform.parent = transform;
			Vector3 relativePosition = Vector3.zero + new Vector3(0, 0, -1);
			ring.transform.localPosition = relativePosition;
			ring.renderer.material.color = Color.red;
			movementTarget.x = LevelManager.instance.leftX;
		}
		TowerAgent towerAgent = TowerAgent.getInstanceForIndex(unit.Owner.Identifier);
		
		// Every aura in the owner's TowerAgent dictionaryAuraLevel is applied with the tower unit
		// as its source. The float values are not read here.
		Dictionary<Status, float> dictionaryStatus = towerAgent.dictionaryAuraLevel;
		foreach (KeyValuePair<Status, float> pair in dictionaryStatus) {
                this.unit.AddStatus(pair.Key, towerAgent.unit);
		}
		
		// Cuts the name at its first '(', so a clone name such as Archer(Clone) becomes Archer. A
		// name without '(' is left unchanged.
		string tempName = string.Empty;
		foreach(char c in this.gameObject.name) {
			if (c == '(') {
				break;	
			}
			tempName += c;	
		}
		this.gameObject.name = tempName;
		string animName = "Call_" + tempName;
		
		// The HP bar stays hidden until the unit first takes damage in Update.
		HPBar.gameObject.SetActive(false);

		isSpacing = false;
		
		// A player levelBuff of 1 leaves level unchanged, and a levelBuff of 3 adds 2.
		level += GameController.instance.arrayPlayer[unit.Owner.Identifier].levelBuff - 1;

		// A random first delay of 0.5 to 1.5 seconds keeps units that spawn together from rolling
		// skills on the same frame.
		intervalSkill = Random.Range(0.5f,1.5f);
		
		
		// The route is the spawn point followed by the far-side target. Because waypoint 0 is the
		// current position, the first getWaypoint call advances straight to index 1.
		indexWaypoint = 0;
		arrayWaypoint.Add(this.transform.position);
		arrayWaypoint.Add(movementTarget);
		
		getWaypoint();

		if(unit.Owner.Identifier == 0) {
			sprite.setWinding(1);
		} else {
			sprite.setWinding(0);
		}
	}

	/// <summary>
	/// Moves to the next waypoint once the unit is within 3 units of the current one, then copies
	/// the current waypoint into movementTarget.
	/// </summary>
	public void getWaypoint() {
		if((this.transform.position - arrayWaypoint[indexWaypoint]).magnitude < 3) {
			indexWaypoint++;
		}
		movementTarget = arrayWaypoint[indexWaypoint];
	}
	
	/// <summary>
	/// Reports movement only after more than three frames in a row of position change above 0.0001,
	/// and any still frame resets the count. Moving on frames 1 to 3 returns false, and the fourth
	/// returns true. It relies on prevPosition from the previous frame and is called at most once
	/// per Update.
	/// </summary>
	public bool isMoving() {
		if((prevPosition - this.transform.position).magnitude < 0.0001f) {
			movingCount = 0;
			return false;
		} else {
			movingCount++;
			if(movingCount > 3) {
				return true;
			}
			return false;
		}
	}
    int movingCount = 0;
	
	
	public override void Update() {	
		base.Update();
		if(unit && GameController.instance.isEnd != 10) {
			state = unit.State;
			if (!isBah) {
				unit.Controllers.VitalityController.Health 
				= unit.Controllers.VitalityController.MaxHealth;
                isBah = true;
			}
			// The bar is shown only while health is strictly between 0 and full, and it is not
			// hidden again here once shown.
			if((unit.Controllers.VitalityController.HealthPercentage < 1 && 
				unit.Controllers.VitalityController.HealthPercentage > 0) && HPBar) {
				HPBar.gameObject.SetActive(true);
				VitalityController controller = unit.Controllers.VitalityController;
				float health = controller.Health;
				float maxHealth = controller.MaxHealth;
				HPBar.percent = health / maxHealth;
			}

			// DoAnim 0 is used when standing, 1 when moving and 2 during a weapon swing. A stunned
			// idle unit is shown standing even when it is pushed.
			if(unit.State == UnitStates.Idle) {
				if(isMoving() && !unit.Controllers.StatusController.IsStunned) {
					sprite.DoAnim(1);
				} else {
					sprite.DoAnim(0);
				}
			} else if (unit.State == UnitStates.MovingToPosition || unit.State == UnitStates.MovingToTarget) {
				if(isMoving()) {
					sprite.DoAnim(1);
				} else {
					sprite.DoAnim(0);
				}
			} else if(unit.State == UnitStates.AttackingUnit || unit.State == UnitStates.FakeAttacking) {
				if (isMoving()) {
					sprite.DoAnim(1);//move
				} else if (isWeaponAttacking()) {
					sprite.DoAnim(2);
				} else {
					sprite.DoAnim(0);
				}
			}

			// Facing follows the path's steering point, or else the weapon target. Winding is 1
			// when that point has a lower x than the unit and 0 when it is higher. Within 0.1 on
			// x, the owner's default applies. Facing is left alone while spacing or casting.
			if((!isSpacing) && (unit.State != UnitStates.CastingAbility)) {
				if (((unit.Controllers.MovementController.Agent as UnityNavMeshAgent).Agent.hasPath)) {
					float x = (unit.Controllers.MovementController.Agent as UnityNavMeshAgent).Agent.steeringTarget.x;
					if (Mathf.Abs(unit.transform.position.x - x) > 0.1f) {
						if (unit.transform.position.x > x) {
							sprite.setWinding(1);
						} else {
							sprite.setWinding(0);
						}
					} else {
						if (unit.Owner.Identifier == 0) {
							sprite.setWinding(1);
						} else {
							sprite.setWinding(0);
						}
					}
				} else if(unit.Controllers.WeaponController.Target != null) {
					float x = unit.Controllers.WeaponController.Target.transform.position.x;
					if (Mathf.Abs(unit.transform.position.x - x) > 0.1f) {
						if (unit.transform.position.x > x) {
							sprite.setWinding(1);
						} else {
							sprite.setWinding(0);
						}
					} else {

						if (unit.Owner.Identifier == 0) {
							sprite.setWinding(1);
						} else {
							sprite.setWinding(0);
						}
					}
				}

			}

			target = (unit.Controllers.MovementController.Agent as UnityNavMeshAgent).Agent.steeringTarget;

			// Casting or fake attacking leaves the current orders untouched. A spacing unit is
			// left alone until it goes idle.
			if((unit.State == UnitStates.CastingAbility) || (unit.State == UnitStates.FakeAttacking)) {
				
			} else if(isSpacing) {
				if(unit.State == UnitStates.Idle) {
					isSpacing = false;
				}

			} else if(unit.State == UnitStates.Idle && arrayNearbyEnemyAgent.Count == 0){
				if((this.transform.position - movementTarget).magnitude > 15) {
					unit.Order(movementTarget);
				} else {
					int otherIndex;
					if (unit.Owner.Identifier == 0) {
						otherIndex = 1;
					} else {
						otherIndex = 0;
					}
					TowerAgent2 towerAgent2 = TowerAgent2.getInstanceForIndex(otherIndex);
					if(TowerAgent2.instance2 != null) {
						unit.Order(towerAgent2.unit);
					}
				}
			} else if((unit.State != UnitStates.AttackingUnit && unit.State != UnitStates.MovingToTarget
				&& unit.State != UnitStates.FakeAttacking) && (!isSpacing)) {

				// The nearest WalkableAgent wins. A non-walkable agent is taken only while no
				// target is set, and any later walking agent replaces it, so walking enemies are
				// always preferred. With no new target, a unit within 15 of movementTarget goes
				// for the enemy tower.
				float nearestDistance = 99999;
				float distance;
				Unit target = null;
				foreach (KYAgent ka in arrayNearbyEnemyAgent) {
					WalkableAgent wal = ka as WalkableAgent;
					distance = (this.transform.position - ka.transform.position).magnitude;
					if (wal != null) {
						if(distance < nearestDistance) { 
							target = ka.unit;
							nearestDistance = distance;
						}
					} else {
						if (target == null) {
							target = ka.unit;
						}
					}
				}
				if(target != null && unit.Controllers.WeaponController.Target != target) {
					unit.Order(target);
				} else if ((unit.transform.position - movementTarget).magnitude < 15) {
					int otherIndex;
					if (unit.Owner.Identifier == 0) {
						otherIndex = 1;
					} else {
						otherIndex = 0;
					}
					TowerAgent2 towerAgent2 = TowerAgent2.getInstanceForIndex(otherIndex);
					if(TowerAgent2.instance2 != null) {
						unit.Order(towerAgent2.unit);
					}
				}
			}
			else if(!isWeaponAttacking() && !isWeaponCD() && unit.Controllers.WeaponController.Target.gameObject.tag != "harvester" && unit.Controllers.WeaponController.Target.gameObject.tag != "tower") {
				float nearestDistance = 99999;
				float distance;
				Unit target = null;
				foreach (KYAgent ka in arrayNearbyEnemyAgent) {
					WalkableAgent wal = ka as WalkableAgent;
					distance = (this.transform.position - ka.transform.position).magnitude;
					if(wal != null && wal.gameObject.tag != "harvester" && distance < nearestDistance) { 
						target = ka.unit;
						nearestDistance = distance;
					}
				}
				if(target != null && unit.Controllers.WeaponController.Target != target) {
					unit.Order(target);
				}
			}
			else if(unit.Controllers.WeaponController.Target.gameObject.tag == "harvester") {
				float nearestDistance = 99999;
				float distance;
				Unit target = null;
				foreach (KYAgent ka in arrayNearbyEnemyAgent) {
					WalkableAgent wal = ka as WalkableAgent;
					distance = (this.transform.position - ka.transform.position).magnitude;
					if(wal != null && wal.gameObject.tag != "harvester" && distance < nearestDistance) { 
						target = ka.unit;
						nearestDistance = distance;
					}
				}
				if(target != null) {
					if(unit.Controllers.WeaponController.Target) {
						unit.Order(target);
					}
				}
			}
			else if(unit.Controllers.WeaponController.Target.gameObject.tag == "tower") {
				float nearestDistance = 99999;
				float distance;
				Unit target = null;
				foreach (KYAgent ka in arrayNearbyEnemyAgent) {
					WalkableAgent wal = ka as WalkableAgent;
					distance = (this.transform.position - ka.transform.position).magnitude;
					if(wal != null && distance < nearestDistance) { 
						target = ka.unit;
						nearestDistance = distance;
					}
				}
				if(target != null && unit.Controllers.WeaponController.Target) {
					unit.Order(target);
				}
			}

			stat = unit.Controllers.WeaponController.State;
		}
		
		// A moving unit that shifts less than 0.001 on three frames in a row is ordered to its own
		// position, which ends the stalled move.
		if((unit.State == UnitStates.MovingToPosition || unit.State == UnitStates.MovingToTarget) ) {
			if((prevPosition - this.transform.position).magnitude < 0.001f) {
				stuckCount++;
				if(stuckCount > 2) {
					unit.Order(this.transform.position);
					stuckCount = 0;
				}
			} else {
				stuckCount = 0;
			}
		}
		prevPosition = this.transform.position;
		
		// At most one active ability is considered per roll. The first one off cooldown gets a 1
		// in 3 chance (integer Range 0 to 2) and uses the weapon target's KYAgent when there is
		// one. On a miss, its cooldownLeft is set to 1. The next roll comes 0.5 to 3 seconds
		// later.
		intervalSkill -= Time.deltaTime;
		if(intervalSkill <= 0) {
			KYAgent targetAgent = null;
			if(unit.Controllers.WeaponController.Target) {
				targetAgent = unit.Controllers.WeaponController.Target.gameObject.GetComponent<KYAgent>();
			}
			foreach (KYAgent.AbilityWrapper aWrapper in listAbilityWrapper) {
				if (aWrapper.cooldownLeft <= 0 && aWrapper.abilityType == AbilityType.Active) {
					int roll = Random.Range(0, 3);
					if (roll == 0) {
						if (targetAgent) {
							(aWrapper.ability as AISkillInterface).aiExecute(this, targetAgent);
						} else {
							(aWrapper.ability as AISkillInterface).aiExecute(this);
						}
					} else {
						aWrapper.cooldownLeft = 1;
					}
					break;
				}
			}
			intervalSkill = Random.Range(0.5f, 3);
		}
		
		
		// After the game ends, surviving units face along their path and walk on. Owner 1 heads to
		// x 65 once player 0's TowerAgent2 is gone, and owner 0 heads to x -75 once player 1's is
		// gone. A new order is given only while the destination has not yet passed 60 or -70.
		// Otherwise the unit is deactivated.
		if(GameController.instance.isEnd == 10 && unit) { 
			if ((unit.Controllers.MovementController.Agent as UnityNavMeshAgent).Agent.hasPath) {
				float x = (unit.Controllers.MovementController.Agent as UnityNavMeshAgent).Agent.steeringTarget.x;
				if (Mathf.Abs(unit.transform.position.x - x) > 0.1f) {
					if (unit.transform.position.x > x) {
						sprite.setWinding(1);
					} else {
						sprite.setWinding(0);
					}
				}
			} else if(unit.Controllers.WeaponController.Target != null) {
				float x = unit.Controllers.WeaponController.Target.transform.position.x;
				if (Mathf.Abs(unit.transform.position.x - x) > 0.1f) {
					if (unit.transform.position.x > x) {
						sprite.setWinding(1);
					} else {
						sprite.setWinding(0);
					}
				}
			}
			
			if (unit.Owner.Identifier == 1 && TowerAgent2.instance1 == null) {
				if ((unit.Controllers.MovementController.Agent as UnityNavMeshAgent).Agent.destination.x < 60) {
						unit.Order(new Vector3(65, 0, 0));
				}
			} else if (unit.Owner.Identifier == 0 && TowerAgent2.instance2 == null) {
					if ((unit.Controllers.MovementController.Agent as UnityNavMeshAgent).Agent.destination.x > -70) {
						unit.Order(new Vector3(-75, 0, 0));
					}
			} else {
				this.unit.gameObject.SetActive(false);
			}
			sprite.DoAnim(1);
		}
		
		// A destroyed unit plays its dead clip once and spawns a pooled effect set to frame 5
		// while the clip time is 0. At 90% of the clip, the skeleton is detached to fade out on
		// its own, and this agent is destroyed.
		if(!unit && GameController.instance.isEnd != 10) {

			HPBar.gameObject.SetActive(false);
			sprite.DoAnim("dead", false);
			SkeletonAnimation sa = (sprite as KYAgent.SpineSpriteWrapper).sprite;
			if(sa.state.Time == 0) {
				vt effect = GameController.instance.poolVT.retrieve();
				effect.sprite.SetCurFrame(5);
				//생성 위치
				effect.gameObject.transform.position = this.transform.position;
			} else if(sa.state.Time / sa.state.Animation.Duration >= 0.9) {
				sa.transform.parent = null;
				sa.gameObject.AddComponent<Fadeout>();
				Destroy(this.gameObject);
			}
		}
		
		
		// After the game ends, a destroyed unit is removed at once, without the death animation.
		if(!unit && GameController.instance.isEnd == 10) {
			Destroy(this.gameObject);
		}
	}
}
