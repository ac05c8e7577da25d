using Unit = Fury.Behaviors.Unit;

/// <summary>
/// The harvester's axe: each chop hits the palm, counts toward the three chops a load takes and
/// puts the resource bounty (times the owner's bounty level) in the bag paid on delivery.
/// </summary>
class HarvestWeapon : Fury.Database.Weapon
{
    public override void OnAttackComplete(Unit attacker, Unit target)
    {
        base.OnAttackComplete(attacker, target);
        HarvestingAgent harvester = (HarvestingAgent)attacker.agent;
        harvester.chopCount++;
        harvester.bag += (int)ResourceManager.instance.resourceBounty * GameController.instance.arrayPlayer[attacker.Owner.Identifier].resourceBountyLevel;
    }
}
