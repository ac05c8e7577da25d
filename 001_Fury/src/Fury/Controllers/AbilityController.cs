using System.Collections.Generic;
using UnityEngine;
using Fury.Behaviors;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

namespace Fury.Controllers
{
    /// <summary>
    /// A unit's ability casts, one at a time, and their cooldowns.
    /// </summary>
    public class AbilityController
    {
        readonly Unit Unit;
        readonly Dictionary<Ability, float> ReadyAt = new Dictionary<Ability, float>();
        // Seconds this controller has ticked; cooldowns are measured on it.
        float Clock;
        Ability Casting;
        object Tag;
        Targetable Target;
        Vector3 Position;
        float EndAt;

        internal AbilityController(Unit unit)
        {
            Unit = unit;
        }

        /// <summary>
        /// False while another cast runs, while the unit is stunned, or until CastCooldown
        /// seconds have passed since this ability's last cast began.
        /// </summary>
        public bool CanCast(Ability ability)
        {
            float readyAt;
            return ability != null && Casting == null && !Unit.Controllers.StatusController.IsStunned
                && !(ReadyAt.TryGetValue(ability, out readyAt) && Clock < readyAt);
        }

        internal void Begin(Ability ability, Targetable target, Vector3 position)
        {
            ReadyAt[ability] = Clock + ability.CastCooldown;
            Casting = ability;
            Target = target;
            Position = position;
            EndAt = Clock + ability.CastTime;
            Tag = ability.OnBeginCast(Unit, target, position);
        }

        /// <summary>
        /// Drops the running cast without its end.
        /// </summary>
        internal void Cancel()
        {
            Casting = null;
        }

        /// <summary>
        /// Ends the cast once its CastTime has passed (on the next tick for 0) and returns the
        /// unit to Idle.
        /// </summary>
        internal void Tick(float deltaTime)
        {
            Clock += deltaTime;
            if (Casting == null || Clock < EndAt)
                return;

            Ability ability = Casting;
            Casting = null;
            if (Unit.State == UnitStates.CastingAbility)
                Unit.State = UnitStates.Idle;
            ability.OnEndCast(Tag, Unit, Target, Position);
        }
    }
}
