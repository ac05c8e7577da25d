/*
 * Exposes WeaponController's ready state, Begin, as a constant in Fury.StateParameters.
 */
using Fury.Controllers;

namespace Fury.StateParameters
{
    public static class WeaponStates
    {
        public const WeaponController.States Begin = WeaponController.States.Begin;
    }
}
