/*
 * Picks the sprite animation and facing of a rifle unit each frame from its Fury unit state. Start
 * caches the unit, its packed sprite and the child transform named "-turret". While the unit
 * lives, Update chooses a clip for each state and turns the sprite and turret toward whatever the
 * unit moves to or shoots. Otherwise it plays the dead clip.
 */
using UnityEngine;
using Fury;
using Fury.Behaviors;

public class RifleJackLogic : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        minion = GetComponent<Unit>();
        // Takes the first PackedSprite on this object or its children.
        sprite = gameObject.GetComponentInChildren(typeof(PackedSprite)) as PackedSprite;
        turret = minion.transform.FindChild("-turret");
    }

    private Transform turret;

    private Unit aggressor;

    public float AggroDistance = 3f;

    public float ChaseDistance = 10f;

    private Unit minion;
    private PackedSprite sprite;

    void Update()
    {
        // A missing unit or health at or below zero falls through to the dead clip.
        if (minion != null && minion.Controllers.VitalityController.Health > 0)
        {
            if (minion.State == UnitStates.Idle)
            {
                // DoAnim leaves the idle clip running; the Attack clip below restarts with
                // PlayAnim.
                sprite.DoAnim((int)ActionState.Neutral);
            }
            else if (minion.State == UnitStates.MovingToPosition)
            {
                sprite.DoAnim((int)ActionState.Charge);
                // TargetPosition is nullable; without a point, the facing stays as it was.
                if (minion.Controllers.MovementController.TargetPosition != null)
                {
                   
                    // Facing rule shared by the three moving and attacking branches: a target at
                    // lower x gives CW winding and puts the turret 2 units to the left, otherwise
                    // CCW and 2 units to the right; both offsets also add 1 on y and 2 on z.
                    if (minion.transform.position.x > minion.Controllers.MovementController.TargetPosition.Value.x)
                    {
                        sprite.winding = SpriteRoot.WINDING_ORDER.CW;
                        turret.transform.position = minion.transform.position + new Vector3(-2, 1, 2);
                    }
                    else
                    {
                        sprite.winding = SpriteRoot.WINDING_ORDER.CCW;
                        turret.transform.position = minion.transform.position + new Vector3(2, 1, 2);
                    }
                }
            }
            else if (minion.State == UnitStates.MovingToTarget)
            {
                sprite.DoAnim((int)ActionState.Charge);
                // Unity object test: a destroyed or missing target unit skips the facing update.
                if (minion.Controllers.MovementController.TargetUnit)
                {

                    if (minion.transform.position.x > minion.Controllers.MovementController.TargetUnit.transform.position.x)
                    {
                        
                        sprite.winding = SpriteRoot.WINDING_ORDER.CW;
                        turret.transform.position = minion.transform.position + new Vector3(-2, 1, 2);
                    }
                    else
                    {
                        sprite.winding = SpriteRoot.WINDING_ORDER.CCW;
                        turret.transform.position = minion.transform.position + new Vector3(2, 1, 2);
                    }
                }
            }
            else if (minion.State == UnitStates.AttackingUnit)
            {
                // PlayAnim is called on every frame the weapon stays in PreDelay, tying the attack
                // clip to the weapon's wind-up.
                if (minion.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PreDelay)
                {
                    sprite.PlayAnim((int)ActionState.Attack);

                    
                }
                // Facing here follows the weapon's target rather than the movement target.
                if (minion.Controllers.WeaponController.Target)
                {
                    if (minion.transform.position.x > minion.Controllers.WeaponController.Target.transform.position.x)
                    {
                        sprite.winding = SpriteRoot.WINDING_ORDER.CW;
                        turret.transform.position = minion.transform.position + new Vector3(-2, 1, 2);
                    }
                    else
                    {
                        sprite.winding = SpriteRoot.WINDING_ORDER.CCW;

                        turret.transform.position = minion.transform.position + new Vector3(2, 1, 2);
                    }
                }
            }
        }
        else
        {

            sprite.DoAnim((int)ActionState.Dead);

        }

    }
}
