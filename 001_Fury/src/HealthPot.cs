/*
 * Heals the owning unit by a fixed amount, passing itself as source, each time a stack state value
 * drops.
 */
using Fury.Behaviors;

class HealthPot : Consumable
{
    public int ReplenishAmount = 50;

    public override void OnTokenStackStateChanged(Stack stack, byte index, short oldVal, short newVal)
    {
        if (newVal < oldVal)
        {
            (stack.Owner as Unit).ModifyHealth(ReplenishAmount, null, this);
        }
    }
}
