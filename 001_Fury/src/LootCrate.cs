/*
 * An ability used on a Deposit that moves the deposit's token stacks to the caster, then kills the
 * deposit. A Consumable token the caster already holds has its count added to the caster's
 * existing stack; any other token gets a new stack with copied states.
 */
using System.Linq;
using Fury;
using Fury.Behaviors;
using UnityEngine; using Ability = Fury.Database.Ability;

class LootCrate : Ability
{
	public override bool OnCheckUseOnTarget(Unit caster, Targetable target, Vector3 position)
	{
		// Only Deposit targets pass, which OnEndCast relies on when it casts the target.
		return target is Deposit;
	}

    public override void OnEndCast(object tag, Unit caster, Targetable target, Vector3 position)
    {
        var deposit = target as Deposit;
        
        foreach (Stack lootStack in deposit.Controllers.TokenController.Stacks)
        {
            bool handled = false;
            foreach (Stack ownStack in caster.Controllers.TokenController.Stacks)
            {
                if (ownStack.Token == lootStack.Token && lootStack.Token is Consumable)
                {
                    // The counts are summed and capped at 255 so they fit in a byte, for example
                    // 200 + 100 gives 255; every matching stack the caster holds receives the sum.
                    caster.ModifyTokenStackState(ownStack, 0, (byte)System.Math.Min(ownStack.States[0] + lootStack.States[0], 255));
                    handled = true;
                }
            }
            if (!handled)
                caster.CreateTokenStack(lootStack.Token, lootStack.States.ToArray());
        }

        deposit.Kill();
    }
}
