namespace Fury.Database
{
    /// <summary>
    /// A weapon asset. An attack winds up for PreDelay seconds, lands (OnAttackComplete), then
    /// recovers for PostDelay seconds; it starts when the target is within Range plus the
    /// target's radius.
    /// </summary>
    public class Weapon : ChangeSource
    {
        public int _Damage;
        public float Range;
        public float PreDelay;
        public float PostDelay;

        public int Damage { get { return _Damage; } }

        /// <summary>
        /// Deals Damage to the target; subclasses apply their own effect instead.
        /// </summary>
        public virtual void OnAttackComplete(Fury.Behaviors.Unit attacker, Fury.Behaviors.Unit target)
        {
            target.ModifyHealth(-Damage, attacker, this);
        }
    }
}
