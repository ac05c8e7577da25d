/*
 * Maps the healer unit's state to a PackedSprite animation each frame and turns the sprite to face
 * where it moves or what it targets. Start must run first, because Update reads the unit and
 * sprite that Start caches.
 */
using UnityEngine;
using Fury;

public class HealerLogic : MonoBehaviour
{
	public string BuffName = string.Empty;
	
	private Fury.Behaviors.Unit healer;
	
	public Fury.Database.Status LevelBuff;

	public int HealerLevel;
	
	public float D_Health;
	public float D_PreDelay;
	public float D_PostDelay;
	public float D_CoolDown;
	public float D_Damage;
	
	private PackedSprite sprite;
	
	private void Start ()
	{
		this.healer = this.GetComponent<Fury.Behaviors.Unit>();
		// Both lookups run once. The sprite can come from this object or any of its children.
		this.sprite = this.gameObject.GetComponentInChildren(typeof(PackedSprite)) as PackedSprite;
	}
	
	private void Update ()
	{
		// A missing unit, or health at or below zero, plays Dead. A live unit in any state not
		// listed below keeps whichever animation was last started.
		if (this.healer != null && this.healer.Controllers.VitalityController.Health > 0)
		{
			// At zero timescale the animation is stopped and the state branches below wait, so
			// their DoAnim starts it again once time runs.
			if (Time.timeScale == 0f)
			{
				this.sprite.StopAnim();
				return;
			}
			
			if (this.healer.State == UnitStates.Idle)
			{
				this.sprite.DoAnim((int)ActionState.Neutral);
			}
			else if (this.healer.State == UnitStates.MovingToPosition)
			{
				this.sprite.DoAnim((int)ActionState.Charge);
				
				if (this.healer.Controllers.MovementController.TargetPosition.HasValue)
				{
					// Facing rule shared by the three branches: a healer to the right of its
					// target (larger x) winds counter-clockwise, otherwise clockwise. With no
					// target the winding is left unchanged.
					if (this.healer.transform.position.x > this.healer.Controllers.MovementController.TargetPosition.Value.x)
					{
						this.sprite.winding = SpriteRoot.WINDING_ORDER.COUNTER_CLOCKWISE;
					}
					else
					{
						this.sprite.winding = SpriteRoot.WINDING_ORDER.CLOCKWISE;
					}
				}
			}
			else if (this.healer.State == UnitStates.MovingToTarget)
			{
				this.sprite.DoAnim((int)ActionState.Charge);
				
				if (this.healer.Controllers.MovementController.TargetUnit)
				{
					if (this.healer.transform.position.x > this.healer.Controllers.MovementController.TargetUnit.transform.position.x)
					{
						this.sprite.winding = SpriteRoot.WINDING_ORDER.COUNTER_CLOCKWISE;
					}
					else
					{
						this.sprite.winding = SpriteRoot.WINDING_ORDER.CLOCKWISE;
					}
				}
			}
			else if (this.healer.State == UnitStates.CastingAbility)
			{
				// While casting, facing follows the weapon's target rather than a movement target.
				this.sprite.DoAnim((int)ActionState.Attack);

				if (this.healer.Controllers.WeaponController.Target)
				{
					if (this.healer.transform.position.x > this.healer.Controllers.WeaponController.Target.transform.position.x)
					{
						this.sprite.winding = SpriteRoot.WINDING_ORDER.COUNTER_CLOCKWISE;
					}
					else
					{
						this.sprite.winding = SpriteRoot.WINDING_ORDER.CLOCKWISE;
					}
				}
			}
		}
		else
		{	this.sprite.DoAnim((int)ActionState.Dead);	}
	}
}
