namespace Fury.Database
{
    /// <summary>
    /// A status asset that a unit holds for Duration seconds (forever when 0 or less). Adding one
    /// the unit already holds restarts it. Subclasses change what the unit does through the
    /// interfaces below; each modifier multiplies, so two of 1.5 give 2.25.
    /// </summary>
    public class Status : ChangeSource
    {
        public float Duration;
        /// <summary>
        /// While held, the unit neither moves nor attacks.
        /// </summary>
        public bool Stun;

        /// <summary>
        /// Scales health changes to the unit holding it.
        /// </summary>
        public interface IHealthChange
        {
            float GetModifier(Fury.Behaviors.Unit target, Fury.Behaviors.Unit from, ChangeSource source, int baseAmount);
        }

        /// <summary>
        /// Scales health changes that the unit holding it causes.
        /// </summary>
        public interface IHealthChangeCaused
        {
            float GetModifier(Fury.Behaviors.Unit changer, Fury.Behaviors.Unit target, ChangeSource source, int baseAmount);
        }

        /// <summary>
        /// Scales the move rate; from is the unit that gave the status.
        /// </summary>
        public interface ISpeed
        {
            float GetModifier(Fury.Behaviors.Unit from, Fury.Behaviors.Unit target);
        }

        /// <summary>
        /// OnUpdate runs every Period seconds while held; what it returns is passed to the next
        /// call.
        /// </summary>
        public interface IPeriodic
        {
            float Period { get; }
            object OnUpdate(object tag, Fury.Behaviors.Unit unit, Fury.Behaviors.Unit from);
        }
    }
}
