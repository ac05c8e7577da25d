/*
 * Runs a harvester unit each frame. It keeps the animation and facing in step with the Fury unit's
 * state, and steps a state machine in harvesterState: seek and attack the nearest resource, walk
 * to the owner's edge of the level, then turn bag into gold. Once the unit reference tests false,
 * the same Update plays the death clip, then detaches the Spine sprite to fade out and destroys
 * this object.
 */
using UnityEngine;
using Fury;
// using SpriteRoot = KYAgent.SpriteRoot;
using BehaviorManager = Fury.Behaviors.Manager;

public class HarvestingAgent : WalkableAgent
{
    public enum HarvesterState
	{
		Seeking,
		OTWG,
		Harvesting,
		Finishing,
		OTWB,
		Dead,
	}
	
	public int bag;
	/// <summary>
	/// Read only by the Harvesting check, where a value of exactly 3 moves the state to Finishing.
	/// </summary>
	public int chopCount;
	public HarvesterState harvesterState;
	
	private float minXDistance = 5f;
	
	public override void Start ()
    {
		base.Start ();
		
		// The level is read from the player entry indexed by the owner's Identifier, and the unit
		// is the source of its own level buff.
		this.level = GameController.instance.arrayPlayer[this.unit.Owner.Identifier].harvesterLevel;
		this.unit.AddStatus(GameController.instance.levelBuff, this.unit);
	}
	
	public override void Update ()
	{
		if (this.unit && GameController.instance.isEnd != 10)
		{
			// isBah makes this a single fill to MaxHealth on the first frame that has a live unit.
			if (!this.isBah)
			{
				this.unit.Controllers.VitalityController.Health = this.unit.Controllers.VitalityController.MaxHealth;
				this.isBah = true;
			}
			
			//UPDATE HP
			if (this.unit.Controllers.VitalityController.HealthPercentage < 1f && this.unit.Controllers.VitalityController.Health > 0 && this.HPBar)
			{
				// The bar shows only while health is between zero and full, and nothing here hides
				// it again. For example, 30 of 120 health sets percent to 0.25.
				this.HPBar.gameObject.SetActive(true);

                float health = this.unit.Controllers.VitalityController.Health;
				float maxHealth = this.unit.Controllers.VitalityController.MaxHealth;
				this.HPBar.percent = health / maxHealth;
			}
			
			if (this.unit.State == UnitStates.Idle)
			{
				this.sprite.DoAnim(0);
			}
			if (this.unit.State == UnitStates.MovingToPosition || this.unit.State == UnitStates.MovingToTarget)//MOVE
			{
				// In OTWB the harvester plays the Spine move_wood clip instead of walk index 1. A
				// move state with no actual motion falls back to index 0.
				if (this.harvesterState == HarvesterState.OTWB && this.isMoving ())
				{
					(this.sprite as KYAgent.SpineSpriteWrapper).DoAnim("move_wood");
				}
				else if (this.isMoving ())
				{
					this.sprite.DoAnim(1);
				}
                else
                {
                    this.sprite.DoAnim(0);
                }
			}
			else if (this.unit.State == UnitStates.AttackingUnit)//ATTACK
			{
				if (this.isMoving ())
				{
					this.sprite.DoAnim(1);
				}
				else if (this.isWeaponAttacking ())
				{
					this.sprite.DoAnim(2);
				}
                else
                {
                    this.sprite.DoAnim(0);
                }
			}
			
			if (this.unit.Controllers.MovementController.TargetUnit)
			{
				// A unit to the right of its target (larger x) winds counter-clockwise, otherwise
				// clockwise. A target unit takes precedence over a target position.
				if (this.unit.transform.position.x > this.unit.Controllers.MovementController.TargetUnit.transform.position.x)
				{
					this.sprite.setWinding((int) SpriteRoot.WINDING_ORDER.COUNTER_CLOCKWISE);
				}
				else
				{
					this.sprite.setWinding((int) SpriteRoot.WINDING_ORDER.CLOCKWISE);
				}
			}
			else if (this.unit.Controllers.MovementController.TargetPosition.HasValue)
			{
				if (this.unit.transform.position.x > this.unit.Controllers.MovementController.TargetPosition.Value.x)
				{
					this.sprite.setWinding((int) SpriteRoot.WINDING_ORDER.COUNTER_CLOCKWISE);
				}
				else
				{
					this.sprite.setWinding((int) SpriteRoot.WINDING_ORDER.CLOCKWISE);
				}
			}
			
			// While the weapon sits in PreDelay or PostDelay the harvester is mid-swing, so it
			// counts as Harvesting instead of seeking.
			if (this.harvesterState == HarvesterState.Seeking && !this.isSpacing)
			{
				if (this.unit.Controllers.WeaponController.State != Fury.Controllers.WeaponController.States.PreDelay && 
					this.unit.Controllers.WeaponController.State != Fury.Controllers.WeaponController.States.PostDelay)//AM I ATTACKING?
				{
					BehaviorManager bm = BehaviorManager.Instance;
					Fury.Behaviors.Unit resource = null;
					Fury.Behaviors.Unit nearest = null;
					var nearestDistance = 99999f;
					
					foreach (var i in ResourceManager.instance.listResourceIdentifier)
					{
						resource = bm.Find<Fury.Behaviors.Unit>(i);
						
						if (resource)
						{
							// Linear scan for the closest resource that still exists. Any found
							// resource beats the 99999 start, and on a tie the earlier one is
							// kept.
							var distance = (resource.transform.position - this.transform.position).magnitude;
							
							if (distance < nearestDistance)
							{
								nearest = resource;
								nearestDistance = distance;
							}
						}
					}
					
					// Re-ordering only when the nearest resource differs from the weapon target
					// avoids restarting the attack every frame, while still switching when a
					// closer resource appears.
					if (nearest != null && nearest != this.unit.Controllers.WeaponController.Target)//HOLD ON, I GOT A BETTER TARGET?
					{
						this.unit.Order(nearest);
					}
					else if (nearest == null && this.unit.State == UnitStates.Idle)
					{
						this.movementTarget = this.transform.position;
						
						this.unit.Order(this.movementTarget);
					}
				}
				else
				{
					this.harvesterState = HarvesterState.Harvesting;
				}
			}
			else if (this.harvesterState == HarvesterState.Harvesting)
			{
				// Apart from reaching 3 chops, an idle unit drops back to Seeking so a new
				// resource gets chosen.
				if (this.chopCount == 3)
				{
					this.harvesterState = HarvesterState.Finishing;
				}
				else if (this.unit.State == UnitStates.Idle)
				{
					this.harvesterState = HarvesterState.Seeking;
				}
			}
			else if (this.harvesterState == HarvesterState.Finishing)
			{
				// Owner 0 heads to tower one at leftX + 5, and any other owner to tower two at
				// rightX - 5. Only x is replaced; y and z stay those of the tower.
				if (this.unit.Owner.Identifier == 0)
				{
                    this.movementTarget = TowerAgent2.instance1.transform.position;
                    this.movementTarget.x = LevelManager.instance.leftX + 5;
				}
				else
				{
                    this.movementTarget = TowerAgent2.instance2.transform.position;
                   this.movementTarget.x = LevelManager.instance.rightX - 5;
				}
				
				this.unit.Order(this.movementTarget);
				this.harvesterState = HarvesterState.OTWB;
			}
			else if (this.harvesterState == HarvesterState.OTWB)
			{
				// If the unit goes idle before arriving, Finishing re-issues the same move on the
				// next frame.
				if (this.unit.State == UnitStates.Idle)
				{
					this.harvesterState = HarvesterState.Finishing;
				}
				
				// Arrival is any distance under 3. The unit then takes a huge negative health
				// change, the text spawns at height 5, and bag is credited to the owner.
				if ((this.unit.transform.position - this.movementTarget).magnitude < 3f)//COMPLETED DELIVERY
				{
					this.unit.ModifyHealth(-999999999, null, GameController.instance.source);
					Vector3 goldPos = this.transform.position;
					goldPos.y = 5f;
					GameObject goldText = Instantiate(GameController.instance.textGO, goldPos, Quaternion.identity) as GameObject;
					goldText.GetComponent<SpriteText>().text = "+" + this.bag;
					GameController.instance.arrayPlayer[this.unit.Owner.Identifier].amountGold += this.bag;
					
					// Dead tells the death branch below that the harvester delivered, so no vt is
					// spawned.
					this.harvesterState = HarvesterState.Dead;
					this.transform.Find("sprite_harvester").GetComponent<MeshRenderer>().enabled = false;
				}
			}
			
			if (this.unit.State == UnitStates.MovingToPosition || this.unit.State == UnitStates.MovingToTarget)
			{
				// Each moving frame with an unchanged position adds to stuckCount. From the 21st
				// such frame in a row, the unit is ordered to its own position. Any other state
				// resets the count.
				if (this.prevPosition == this.transform.position)
				{
					this.stuckCount++;
					
					if (this.stuckCount > 20)
					{
						this.unit.Order(this.transform.position);
					}
				}
				else
				{
					this.stuckCount = 0;
				}
			}
			else
			{
				this.stuckCount = 0;
			}
			
			this.prevPosition = this.transform.position;
		}
		else if (GameController.instance.isEnd == 10)
		{
			this.gameObject.SetActive(false);
		}
		
		// The dead clip is set every frame. At clip time 0 a pooled vt is placed at frame 5,
		// unless the harvester delivered. Past time 1 the Spine sprite is unparented with a
		// Fadeout and this object is destroyed.
		if (!this.unit)
		{
			this.HPBar.gameObject.SetActive(false);
			this.sprite.DoAnim("dead", false);
			var spine = (this.sprite as KYAgent.SpineSpriteWrapper).sprite;
			
			if (spine.state.Time == 0f && this.harvesterState != HarvesterState.Dead)
			{
				vt vt = GameController.instance.poolVT.retrieve();
				vt.sprite.SetCurFrame(5);
				vt.gameObject.transform.position = this.transform.position;
			}
			else
			{
				if (spine.state.Time > 1f)
				{
					spine.transform.parent = null;
					spine.gameObject.AddComponent<Fadeout>();
					Destroy(this.gameObject);
				}
			}
		}
	}
}
