/*
 * Gives the owning unit a fixed amount of one energy type each time a state value on this token's
 * stack goes down.
 */
using UnityEngine;
using Fury.Behaviors;
using Fury.Database; using Unit = Fury.Behaviors.Unit;

class EnergyPot : Consumable
{
    public Energy EnergyType;
    public int ReplenishAmount = 50;

    public override void OnTokenStackStateChanged(Stack stack, byte index, short oldVal, short newVal)
    {
        // Any drop triggers exactly one grant, so a state falling from 3 to 1 still adds
        // ReplenishAmount only once.
        if (newVal < oldVal)
        {
            (stack.Owner as Unit).ModifyEnergy(EnergyType, ReplenishAmount);
        }
    }
}
