/*
 * Animates a Fury unit's sprite and scripts its approach to melee with engageUnit. Start caches
 * the Unit and the child PackedSprite, and reads MinionLevel from PlayerPrefs under BuffName. Each
 * frame while the unit lives, Update refreshes the HPBar and faces the sprite toward its target.
 * It then advances the sss stage counter, which moves the minion beside its foe and issues the
 * attack orders. Last, it picks an animation from the stage and the unit's state. engageUnit, sss,
 * movement and spriteScript are KYController members that other controllers also read.
 */
using UnityEngine;
using Fury;
using Fury.Behaviors;
using Fury.Controllers;
using Fury.Database;
using Fury.Utility;
using Fury.StateParameters; using Unit = Fury.Behaviors.Unit;

/// <summary>
/// minion logic.
/// </summary>
public class MinionLogic : KYController {

	private Unit minion;

	// different level will cause different status change.
	public Status LevelBuff;
	// the level of tower
	public int MinionLevel;

	/// <summary>
	/// PlayerPrefs key for MinionLevel; Unity returns 0 when the key is absent.
	/// </summary>
	public string BuffName = string.Empty;
	public float D_Health;
	public float D_PreDelay;
	public float D_PostDelay;
	public float D_CoolDown;
	public float D_Damage;

	/// <summary>
	/// One-shot guard for the health top-up below.
	/// </summary>
	public bool isBah;

	void Start () {
		minion = GetComponent<Unit>();

		MinionLevel = PlayerPrefs.GetInt(BuffName);

		spriteScript = base.gameObject.GetComponentInChildren(typeof(PackedSprite)) as PackedSprite;
	}
	
	// Update is called once per frame
	void Update () {
		// A missing Unit or zero health falls through to the Dead animation.
		if (minion != null && minion.Controllers.VitalityController.Health  > 0) {
			if (!isBah) {
				// Runs only on the first frame the unit is found alive.
				minion.Controllers.VitalityController.Health = minion.Controllers.VitalityController.MaxHealth;
				isBah = true;
			}

			if(transform.Find("HPBar")) {
				GameObject go = transform.Find("HPBar").gameObject;
				Fury.Controllers.VitalityController vitality = minion.Controllers.VitalityController;
				float health = vitality.Health;
				float maxHealth = vitality.MaxHealth;
				HPBar barScript = go.GetComponent(typeof(HPBar)) as HPBar;
				// Health as a fraction, e.g. 30 of 120 gives 0.25.
				barScript.percent = health / maxHealth;
			}

			// here means stop game, so hero will stop playing his idle animation
			if (Time.timeScale == 0) {
				spriteScript.StopAnim();
				// While paused, the state machine and animation choice below are skipped entirely.
				return;
			}
			
			// here is the unit going to follow.
			if (minion.Controllers.MovementController.TargetUnit) {
				// following a enemy, with animation performed.
				if (transform.position.x > minion.Controllers.MovementController.TargetUnit.transform.position.x) {
					// CW when the target lies to the left (smaller x), CCW otherwise. The
					// engageUnit check below runs last and overrides this.
					spriteScript.winding = SpriteRoot.WINDING_ORDER.CW;
				} else {
					spriteScript.winding = SpriteRoot.WINDING_ORDER.CCW;
				}
			} else if (minion.Controllers.MovementController.TargetPosition.HasValue) {
				if (transform.position.x > minion.Controllers.MovementController.TargetPosition.Value.x) {
					spriteScript.winding = SpriteRoot.WINDING_ORDER.CW;
				} else {
					spriteScript.winding = SpriteRoot.WINDING_ORDER.CCW;
				}
			}

			if (engageUnit) {
				if (transform.position.x > engageUnit.transform.position.x) {
					spriteScript.winding = SpriteRoot.WINDING_ORDER.CW;
				} else {
					spriteScript.winding = SpriteRoot.WINDING_ORDER.CCW;
				}
			}
			if (engageUnit) {
				KYController enemyController = engageUnit.gameObject.GetComponent<KYController>();

				// Stages: 0 stops the unit in place, 1 approaches, 2 closes in, 3 issues attack
				// orders, 4 is left to the attack.
				if (sss == 0) {
					minion.Order(this.transform.position);
					sss = 1;
				} else if (sss == 1) {
					// If the foe has engaged this minion too, the goal is 3 units from the foe on
					// the minion's side. Within 5 units, stage 2 begins: the foe's sprite is
					// turned toward the minion and the foe is ordered to stay where it is.
					if (enemyController.engageUnit == this.minion) {
						Vector3 desPosition;
						if (engageUnit.transform.position.x < minion.transform.position.x) {
							desPosition = engageUnit.transform.position + new Vector3(3, 0, 0);
						} else {
							desPosition = engageUnit.transform.position + new Vector3(-3, 0, 0);
						}
						movement = desPosition - transform.position;
						// Step is 10 units per second and never overshoots, e.g. at 60 fps each
						// step is about 0.167; once less than that remains, the exact remainder is
						// added.
						Vector3 speed = movement.normalized * 10 * Time.deltaTime;
						if ((movement.magnitude) > (speed.magnitude)) {
							transform.position += speed;
						} else {
							transform.position += movement;
						}
						if ((engageUnit.transform.position - transform.position).magnitude < 5.0f) {
							sss = 2;
							if (engageUnit.transform.position.x < minion.transform.position.x) {
								enemyController.spriteScript.winding = SpriteRoot.WINDING_ORDER.CCW;
							} else {
								enemyController.spriteScript.winding = SpriteRoot.WINDING_ORDER.CW;
							}
							engageUnit.Order(engageUnit.transform.position);
						}
					} else {
						Vector3 desPosition;
						// A foe engaged elsewhere is met on the side its winding selects (x - 3
						// for CW, x + 3 otherwise); arrival skips straight to stage 3.
						if (enemyController.spriteScript.winding == SpriteRoot.WINDING_ORDER.CW) {
							desPosition = engageUnit.transform.position + new Vector3(-3, 0, 0);
						} else {
							desPosition = engageUnit.transform.position + new Vector3(3, 0, 0);
						}
						movement = desPosition - transform.position;
						Vector3 speed = movement.normalized * 10 * Time.deltaTime;
						if ((movement.magnitude) > (speed.magnitude)) {
							transform.position += speed;
						} else {
							transform.position += movement;
							sss = 3;
						}
					}
				} else if (sss == 2) {
					Vector3 desPosition;
					if (engageUnit.transform.position.x < minion.transform.position.x) {
						desPosition = engageUnit.transform.position + new Vector3(3, 0, 0);
					} else {
						desPosition = engageUnit.transform.position + new Vector3(-3, 0, 0);
					}
					movement = desPosition - transform.position;
					Vector3 speed = movement.normalized * 10 * Time.deltaTime;
					if ((movement.magnitude) > (speed.magnitude)) {
						transform.position += speed;
					} else {
						transform.position += movement;
						sss = 3;
					}
				} else if (sss == 3) {
					// Mutual engagement makes both units attack each other; otherwise only the
					// minion attacks.
					if (enemyController.engageUnit == minion) {
						minion.Order(engageUnit as Targetable);
						engageUnit.Order(minion as Targetable);
						sss = 4;
					} else {
						minion.Order(engageUnit as Targetable);
						sss = 4;
					}
				} else if (sss == 4) {
					// attacking mode.
				}
			}
 
			// yes, we can not error control nested status and single cycle status.
			if (engageUnit && sss < 3) {
				// Charge is shown through stages 0 to 2; after that the unit state decides.
				spriteScript.DoAnim((int)ActionState.Charge);
			} else if (this.minion.State == UnitStates.Idle) {
				spriteScript.DoAnim((int)ActionState.Neutral);
			} else if (this.minion.State == UnitStates.MovingToPosition) {
				spriteScript.DoAnim((int)ActionState.Charge);
			} else if (this.minion.State == UnitStates.MovingToTarget) {
				spriteScript.DoAnim((int)ActionState.Charge);
			} else if (this.minion.State == UnitStates.CastingAbility) {
				spriteScript.DoAnim((int)ActionState.Attack);
			} else if (this.minion.State == UnitStates.AttackingUnit && minion.Controllers.WeaponController.Target && WeaponStates.Begin == minion.Controllers.WeaponController.State) {
				spriteScript.DoAnim((int)ActionState.Attack);
			}
		} else {
			spriteScript.DoAnim((int)ActionState.Dead);
		}
	}
}
