/*
 * A hit deals Damage plus the Strength of every equipment stack the attacker has switched on
 * (state 0 above 0). With Damage 10 and equipped items of strength 3 and 2, health changes by -15.
 */
using Fury.Behaviors;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

public class WarriorWeapon : Weapon
{
    public override void OnAttackComplete(Unit attacker, Unit target)
    {
        int tStrength = 0;
        foreach (var tStack in attacker.Controllers.TokenController.Stacks) {
            if (tStack.Token is Equipment && tStack.States[0] > 0) {
                tStrength += (tStack.Token as Equipment).Strength;
            }
        }

        target.ModifyHealth(-(Damage + tStrength), attacker, this);
    }
}
