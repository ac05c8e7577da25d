/*
 * Multiplies health changes a unit causes by one plus an aura level that the changer's owner's
 * tower agent stores for this status.
 */
using UnityEngine;

using Fury;
using Fury.Behaviors;
using Fury.Controller;
using Fury.Database;
using Fury.Database.Entities; using Unit = Fury.Behaviors.Unit;

public class DamageAuraBuff : Status, Status.IHealthChangeCaused {

    float Status.IHealthChangeCaused.GetModifier(Unit changer, Unit target, ChangeSource source, int baseAmount) {
        TowerAgent towerAgent = TowerAgent.getInstanceForIndex(changer.Owner.Identifier);

        float level = towerAgent.dictionaryAuraLevel[this];
        // For example, a stored level of 0.5 gives a modifier of 1.5.
        return 1.0f + level;
    }

   
}
