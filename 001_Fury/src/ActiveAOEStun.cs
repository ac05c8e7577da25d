/// <summary>
/// A stomp ability. Starting the cast plays the "critical" animation and restarts the cooldown.
/// Ending it hits each walkable enemy in the caster's nearby-enemy list within 8 units with the
/// caster's weapon damage, stuns it, and shows a marker over the caster. The AI entry points order
/// it only while the weapon is in PostDelay, between attacks, and pass no target or position
/// because the effect is centred on the caster.
/// </summary>
public class ActiveAOEStun : Fury.Database.Ability, AISkillInterface
{
    public override System.Object OnBeginCast(Fury.Behaviors.Unit caster, Fury.Behaviors.Targetable target, UnityEngine.Vector3 position)
    {

        KYAgent agent = caster.agent;

        agent.sprite.DoAnim("critical", true);


        KYAgent.AbilityWrapper abilityWrapper = agent.abilityForAbilityWrapper(this);
        // Cooldown is set to the fixed value and the remaining time restarts from it, so the
        // ability stays unavailable until that time runs down.
        abilityWrapper.cooldown = abilityWrapper.fixedCooldown;
        abilityWrapper.cooldownLeft = abilityWrapper.cooldown;

        return null;

    }


    public override void OnEndCast(System.Object tag, Fury.Behaviors.Unit caster, Fury.Behaviors.Targetable target, UnityEngine.Vector3 position)
    {

        KYAgent agent = caster.agent;

        int damage = agent.unit.Controllers.WeaponController.Properties.Damage;

        var pos = agent.transform.position;

        foreach (KYAgent enemyAgent in agent.arrayNearbyEnemyAgent)
        {

            if (enemyAgent is WalkableAgent)
            {

                // Only enemies already listed in arrayNearbyEnemyAgent are tested, and the range
                // is the full 3D distance from where the caster stands when the cast ends.
                if ((pos - enemyAgent.transform.position).magnitude < 8)
                {
                    enemyAgent.unit.ModifyHealth(-damage, caster, this);



                    UnityEngine.GameObject go = GameController.instance.instantiateGO(GameController.instance.stunGO);
                    go.transform.position = enemyAgent.transform.position;

                    // Raised by unit height times 10, so the effect sits above the head.
                    var localPosition = go.transform.localPosition;

                    localPosition.y += enemyAgent.unit.Properties.Height * 10;

                    go.transform.localPosition = localPosition;

                    // Parenting happens after placement, so the stun effect then follows the
                    // enemy.
                    go.transform.parent = enemyAgent.transform;

                    go.GetComponent<StunEffect>().duration = 3; 

                    enemyAgent.unit.AddStatus(GameController.instance.stunBuff, agent.unit);

                }
            }
        }


        // A pooled marker showing frame 1 is placed above the caster's head.
        vt marker = GameController.instance.poolVT.retrieve();

        marker.sprite.SetCurFrame(1);

        pos = caster.transform.position;

        pos.y += caster.Properties.Height * 10;

        marker.gameObject.transform.position = pos;
    }


    public void aiExecute(KYAgent caster, KYAgent target)
    {

        if (caster.unit.Controllers.WeaponController.State == Fury.Controllers.WeaponController.States.PostDelay)
        {

            caster.unit.Order(this, null, UnityEngine.Vector3.zero);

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
