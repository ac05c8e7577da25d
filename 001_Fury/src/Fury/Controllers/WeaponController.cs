using UnityEngine;
using Fury.Behaviors;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

namespace Fury.Controllers
{
    /// <summary>
    /// A unit's attacks on its target: Begin (ready) -> PreDelay -> the weapon's
    /// OnAttackComplete -> PostDelay -> Begin, again while the target lives and is in range.
    /// </summary>
    public class WeaponController
    {
        public enum States
        {
            Begin,
            PreDelay,
            PostDelay
        }

        readonly Unit Unit;
        float Left;

        internal WeaponController(Unit unit)
        {
            Unit = unit;
        }

        public States State { get; private set; }
        public Targetable Target { get; internal set; }

        public Weapon Properties { get { return Unit.Properties == null ? null : Unit.Properties.Weapon; } }

        /// <summary>
        /// True when the unit has a weapon and the target stands within its Range plus the
        /// target's radius.
        /// </summary>
        internal bool InRange
        {
            get
            {
                return Target && Properties != null
                    && Vector3.Distance(Unit.transform.position, Target.transform.position) <= Properties.Range + Target.Radius;
            }
        }

        /// <summary>
        /// Drops the target; a swing being wound up is cancelled, a recovery runs out.
        /// </summary>
        internal void Stop()
        {
            Target = null;
            if (State == States.PreDelay)
                State = States.Begin;
        }

        /// <summary>
        /// Runs the cycle; a new attack begins only when engaged (the unit attacks a target in
        /// range) and not stunned, and a stun cancels a swing being wound up.
        /// </summary>
        internal void Tick(float deltaTime, bool engaged)
        {
            bool stunned = Unit.Controllers.StatusController.IsStunned;
            if (stunned && State == States.PreDelay)
                State = States.Begin;

            if (State == States.Begin)
            {
                if (engaged && !stunned)
                {
                    State = States.PreDelay;
                    Left = Properties.PreDelay;
                    Unit.Animate(AnimationStates.Attack, 1, Properties.PreDelay + Properties.PostDelay);
                }
                return;
            }

            if ((Left -= deltaTime) > 0f)
                return;

            if (State == States.PostDelay)
            {
                State = States.Begin;
                return;
            }

            State = States.PostDelay;
            Left += Properties.PostDelay;
            var victim = Target as Unit;
            if (victim)
                Properties.OnAttackComplete(Unit, victim);
        }
    }
}
