/*
 * Builds a Targetable's six controllers once, from its Awake, and exposes them read-only.
 */
using Fury.Behaviors;
using Unit = Fury.Behaviors.Unit;

namespace Fury.Controllers
{
    /// <summary>
    /// The controllers of a unit or a deposit (a deposit only uses its tokens).
    /// </summary>
    public class ControllerSet
    {
        internal ControllerSet(Targetable owner)
        {
            // A deposit is no Unit, so its controllers get null; only Unit.Update ticks them, and
            // a deposit's stacks live in TokenController.
            var unit = owner as Unit;
            // Controllers reach each other later through Unit.Controllers, e.g.
            // AbilityController.CanCast reads StatusController.IsStunned.
            AbilityController = new AbilityController(unit);
            MovementController = new MovementController(unit);
            StatusController = new StatusController(unit);
            TokenController = new TokenController();
            VitalityController = new VitalityController(unit);
            WeaponController = new WeaponController(unit);
        }

        public AbilityController AbilityController { get; private set; }
        public MovementController MovementController { get; private set; }
        public StatusController StatusController { get; private set; }
        public TokenController TokenController { get; private set; }
        public VitalityController VitalityController { get; private set; }
        public WeaponController WeaponController { get; private set; }
    }
}
