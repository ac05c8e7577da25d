using UnityEngine;
using Unit = Fury.Behaviors.Unit;

/// <summary>
/// A tower or base: when it falls its agent goes with it, so its TowerAgent, TowerAgent2 or
/// TowerAgent3 instance reads null, which ends the stage (a base) and counts for the star missions.
/// </summary>
class TowerLogic : Fury.Database.Unit
{
    public override void OnDead(Unit corpse, Unit killer)
    {
        Object.Destroy(corpse.agent);
    }
}
