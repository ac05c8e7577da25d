/*
 * A ranged volley ability. Starting the cast plays "heavy_attack" and restarts the cooldown.
 * Ending a cast that has a target schedules two ArrowShower effects at that target through
 * waitAndExecute, one with delay 0 and one with delay 1. Each effect gets the target unit, its
 * position at spawn, this ability and the caster, and is mirrored when the cast point lies left of
 * the caster.
 */
using System;

public class ActiveArrowShower : Fury.Database.Ability, AISkillInterface
{

    public override System.Object OnBeginCast(Fury.Behaviors.Unit caster, Fury.Behaviors.Targetable target, UnityEngine.Vector3 position)
    {

        KYAgent agent = caster.agent;

        agent.sprite.DoAnim("heavy_attack", true);

        KYAgent.AbilityWrapper abilityWrapper = agent.abilityForAbilityWrapper(this);
        abilityWrapper.cooldown = abilityWrapper.fixedCooldown;
        abilityWrapper.cooldownLeft = abilityWrapper.cooldown;

        return null;

    }

    public override void OnEndCast(System.Object tag, Fury.Behaviors.Unit caster, Fury.Behaviors.Targetable target, UnityEngine.Vector3 position)
    {

        if (target) {

			// Each delayed callback checks caster and target again, because either may be
			// destroyed before it runs; when one is gone, that volley is skipped.
			GameController.instance.waitAndExecute(0,() => {

				if(caster && caster != null && target && target != null){

					UnityEngine.GameObject go = GameController.instance.instantiateGO(GameController.instance.arrowShower);
					
					go.transform.position = target.transform.position;

					// position is the point captured when the cast was issued, so the facing
					// follows it even if the target has moved since.
					if (position.x < caster.transform.position.x) {
						
						go.transform.localScale = new UnityEngine.Vector3(-1, 1, 1);
						
					}
					
					ArrowShower arrowShower = go.GetComponent<ArrowShower>();
					
					arrowShower.target = target as Fury.Behaviors.Unit;

					arrowShower.dest = target.transform.position;

					arrowShower.source = this;
					arrowShower.from = caster;

				}

			});

			GameController.instance.waitAndExecute(1,() => {

				if(caster && caster != null && target && target != null){

					UnityEngine.GameObject go = GameController.instance.instantiateGO(GameController.instance.arrowShower);

					go.transform.position = target.transform.position;


					
					if (position.x < caster.transform.position.x) {
						
						go.transform.localScale = new UnityEngine.Vector3(-1, 1, 1);
						
					}
					
					ArrowShower arrowShower = go.GetComponent<ArrowShower>();
					
					arrowShower.target = target as Fury.Behaviors.Unit;
					arrowShower.dest = target.transform.position;
					
					arrowShower.source = this;
					
					arrowShower.from = caster;

				}

			});
		}

    }


    public void aiExecute(KYAgent caster, KYAgent target)
    {
        // A null or non-walkable target never casts; the AI sends the target's current position
        // with the order.
        if (caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay && target is WalkableAgent)
        {

            caster.unit.Order(this, target.unit, target.transform.position);

        }
    }
    public void aiExecute(KYAgent caster)
    {

        if (caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay)
        {

            // Ordered with no target, so OnEndCast spawns nothing, though the animation and
            // cooldown from OnBeginCast still happen.
            caster.unit.Order(this, null, UnityEngine.Vector3.zero);
        }

    }

}
