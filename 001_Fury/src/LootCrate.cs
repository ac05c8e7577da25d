using System.Linq;
using Fury;
using Fury.Behaviors;
using UnityEngine; using Ability = Fury.Database.Ability;

/// <summary>
/// Empties a Deposit into the caster's stacks, then kills it.
/// </summary>
class LootCrate : Ability
{
	public override bool OnCheckUseOnTarget(Unit caster, Targetable target, Vector3 position)
	{
		return target is Deposit;
	}

    public override void OnEndCast(object tag, Unit caster, Targetable target, Vector3 position)
    {
        var deposit = target as Deposit;
        
        foreach (Stack s in deposit.Controllers.TokenController.Stacks)
        {
            bool handled = false;
            foreach (Stack s2 in caster.Controllers.TokenController.Stacks)
            {
                // Consumables merge state 0, capped at 255 (e.g. 200 + 100 gives 255). Every
                // matching caster stack gets the sum. Other tokens always get a new stack.
                if (s2.Token == s.Token && s.Token is Consumable)
                {
                    caster.ModifyTokenStackState(s2, 0, (byte)System.Math.Min(s2.States[0] + s.States[0], 255));
                    handled = true;
                }
            }
            if (!handled)
                caster.CreateTokenStack(s.Token, s.States.ToArray());
        }

        deposit.Kill();
    }
}
