/// <summary>
/// A single-target heavy hit. Starting the cast plays "critical" and restarts the cooldown. Ending
/// it deals three times the caster's weapon damage to the target and shows marker frame 0 above the
/// caster. The AI orders it only during weapon PostDelay.
/// </summary>
public class ActiveCritical : Fury.Database.Ability, AISkillInterface
{

    public override System.Object OnBeginCast(Fury.Behaviors.Unit caster, Fury.Behaviors.Targetable target, UnityEngine.Vector3 position)
    {

        KYAgent agent = caster.agent;

        agent.sprite.DoAnim("critical", true);


        KYAgent.AbilityWrapper abilityWrapper = agent.abilityForAbilityWrapper(this);
        abilityWrapper.cooldown = abilityWrapper.fixedCooldown;
        abilityWrapper.cooldownLeft = abilityWrapper.cooldown;

        return null;

    }

    public override void OnEndCast(System.Object tag, Fury.Behaviors.Unit caster, Fury.Behaviors.Targetable target, UnityEngine.Vector3 position)
    {

        // Unity's existence checks skip the hit when the caster or target was destroyed during the
        // cast.
        if (caster && target)
        {

            KYAgent agent = caster.agent;

            // With weapon damage 12 the target loses 36 health, credited to the caster and this
            // ability.
            int damage = agent.unit.Controllers.WeaponController.Properties.Damage * 3;

            (target as Fury.Behaviors.Unit).ModifyHealth(-damage, caster, this);



            vt marker = GameController.instance.poolVT.retrieve();

            marker.sprite.SetCurFrame(0);

            var pos = caster.transform.position;

            pos.y += caster.Properties.Height * 10;

            marker.gameObject.transform.position = pos;

        }
    }


    public void aiExecute(KYAgent caster, KYAgent target)
    {
        if (caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay)
        {

            caster.unit.Order(this, target.unit, UnityEngine.Vector3.zero);

        }
    }
    public void aiExecute(KYAgent caster)
    {

        if (caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay)
        {

            // Ordered without a target, so the check in OnEndCast skips the hit.
            caster.unit.Order(this, null, UnityEngine.Vector3.zero);

        }

    }

}
