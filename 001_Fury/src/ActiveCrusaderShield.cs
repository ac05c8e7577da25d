/// <summary>
/// A self-shield where every effect happens at cast start: it plays "defen", restarts the cooldown
/// and adds shieldBuff to the caster, with the caster as the source. OnEndCast does nothing, and AI
/// callers order it only during weapon PostDelay.
/// </summary>
public class ActiveCrusaderShield : Fury.Database.Ability, AISkillInterface
{

    public override System.Object OnBeginCast(Fury.Behaviors.Unit caster, Fury.Behaviors.Targetable target, UnityEngine.Vector3 position)
    {

        // KYAgent is read from the caster's GameObject here, not through caster.agent.
        KYAgent agent = caster.gameObject.GetComponent<KYAgent>();

        agent.sprite.DoAnim("defen", true);

        //spine
        var sp = (agent.sprite as KYAgent.SpineSpriteWrapper).sprite;


        KYAgent.AbilityWrapper abilityWrapper = agent.abilityForAbilityWrapper(this);
        abilityWrapper.cooldown = abilityWrapper.fixedCooldown;
        abilityWrapper.cooldownLeft = abilityWrapper.cooldown;

        caster.AddStatus(GameController.instance.shieldBuff, caster);

        return null;
    }

    public override void OnEndCast(System.Object tag, Fury.Behaviors.Unit caster, Fury.Behaviors.Targetable target, UnityEngine.Vector3 position)
    {

    }


    public void aiExecute(KYAgent caster, KYAgent target)
    {
        if (caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay)
        {

            // The target is passed with the order, but the shield ignores it.
            caster.unit.Order(this, target.unit, UnityEngine.Vector3.zero);

        }
    }
    public void aiExecute(KYAgent caster)
    {

        if (caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay)
        {

            caster.unit.Order(this, null, UnityEngine.Vector3.zero);

        }

    }

}
