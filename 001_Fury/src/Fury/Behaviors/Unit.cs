using System;
using UnityEngine;
using Fury.Controllers;
using Fury.Database;

namespace Fury.Behaviors
{
    /// <summary>
    /// A unit in the match. Orders set its State: a move to a point (Idle on arrival), a chase
    /// that turns into attacks once the target is in weapon range, or an ability cast. Health
    /// changes pass through the statuses' modifiers; at zero health it dies, and its Unit
    /// component goes while the game object stays for the game's death animation.
    /// </summary>
    public class Unit : Targetable, IUnit
    {
        public Fury.Database.Unit Properties;
        /// <summary>
        /// For a unit placed in a scene or prefab: the Index of the commander it joins when the
        /// game plays. Units made by Manager.CreateUnit get their owner from it.
        /// </summary>
        public int OwnerIndex;
        public KYAgent agent;
        public int level;

        Animator Animator;
        // Behaviours of this object kept disabled until the unit has joined its commander.
        MonoBehaviour[] Held;
        bool Dead;

        public UnitStates State { get; set; }

        public bool IsDestroyed { get { return Dead || this == null; } }

        protected override void Awake()
        {
            base.Awake();
            if (agent == null)
                agent = GetComponent<KYAgent>();
            Animator = GetComponent<Animator>();
            if (Animator)
                Animator.Parent = this;
            Manager.Arrive(this);
        }

        /// <summary>
        /// Keeps the other scripts of the object from starting before the unit has an owner.
        /// </summary>
        internal void Hold()
        {
            Held = Array.FindAll(GetComponentsInChildren<MonoBehaviour>(), b => b != this && b.gameObject == gameObject && b.enabled);
            foreach (var behaviour in Held)
                behaviour.enabled = false;
        }

        internal void Join(Commander owner, int identifier)
        {
            Owner = owner;
            Identifier = identifier;
            owner.Units.Add(identifier, this);
            Manager.Instance.Register(identifier, this);
            Controllers.VitalityController.Health = Controllers.VitalityController.MaxHealth;
            if (Held != null)
                foreach (var behaviour in Held)
                    if (behaviour)
                        behaviour.enabled = true;
            Held = null;
        }

        #region Orders

        public void Order(Vector3 position)
        {
            if (IsDestroyed)
                return;
            Halt();
            Controllers.MovementController.MoveTo(position);
            State = UnitStates.MovingToPosition;
        }

        /// <summary>
        /// Chases the target and attacks it once in weapon range; a dead target is ignored, and
        /// the same order again leaves the attack under way.
        /// </summary>
        public void Order(Targetable target)
        {
            var unit = target as Unit;
            if (IsDestroyed || !target || (unit != null && unit.IsDestroyed) || Controllers.WeaponController.Target == target)
                return;
            Halt();
            Controllers.WeaponController.Target = target;
            Controllers.MovementController.Follow(target);
            State = UnitStates.MovingToTarget;
        }

        /// <summary>
        /// Casts the ability where it can be cast now (see AbilityController.CanCast) and its
        /// OnCheckUseOnTarget agrees; the unit stops and is CastingAbility until the cast ends.
        /// </summary>
        public void Order(Ability ability, Targetable target, Vector3 position)
        {
            AbilityController abilities = Controllers.AbilityController;
            if (IsDestroyed || !abilities.CanCast(ability) || !ability.OnCheckUseOnTarget(this, target, position))
                return;
            Halt();
            State = UnitStates.CastingAbility;
            abilities.Begin(ability, target, position);
        }

        void Halt()
        {
            Controllers.AbilityController.Cancel();
            Controllers.WeaponController.Stop();
            Controllers.MovementController.Stop();
        }

        /// <summary>
        /// Drops an order on the target, which has died.
        /// </summary>
        internal void Release(Targetable target)
        {
            if (Controllers.WeaponController.Target == target || Controllers.MovementController.TargetUnit == target)
            {
                Halt();
                State = UnitStates.Idle;
            }
        }

        #endregion

        #region Vitality, statuses and tokens

        /// <summary>
        /// Adds amount times the modifiers of this unit's IHealthChange statuses and of the
        /// changer's IHealthChangeCaused statuses, e.g. -10 at 1.5 and 2 takes 30 health.
        /// </summary>
        public void ModifyHealth(int amount, Unit changer, ChangeSource source)
        {
            if (IsDestroyed || Owner == null)
                return;

            float modifier = Controllers.StatusController.Modifier<Status.IHealthChange>((s, from) => s.GetModifier(this, changer, source, amount));
            if (changer)
                modifier *= changer.Controllers.StatusController.Modifier<Status.IHealthChangeCaused>((s, from) => s.GetModifier(changer, this, source, amount));

            VitalityController vitality = Controllers.VitalityController;
            vitality.Health += (int)(amount * modifier);
            if (vitality.Health <= 0)
                Die(changer);
        }

        void Die(Unit killer)
        {
            Dead = true;
            Halt();
            State = UnitStates.Idle;
            Animate(AnimationStates.Death, int.MaxValue, float.MaxValue);
            Manager.Instance.RaiseUnitDead(this, killer);
            if (Properties != null)
                Properties.OnDead(this, killer);
            Destroy(this);
        }

        public void ModifyEnergy(Energy energy, int amount)
        {
            Controllers.VitalityController.ModifyEnergy(energy, amount);
        }

        public void AddStatus(Status status, Unit from)
        {
            Controllers.StatusController.Add(status, from);
        }

        public void CreateTokenStack(Token token, byte[] state)
        {
            if (token != null)
                Manager.Instance.CreateStack(Manager.Instance.NewBodyID++, Identifier, (int)token, state, Manager.Empty);
        }

        public void ModifyTokenStackState(Stack stack, byte index, byte value)
        {
            Manager.Instance.ModifyStackState(Identifier, stack.Identifier, index, value, Manager.Empty);
        }

        #endregion

        internal void Animate(AnimationStates state, int priority, float duration)
        {
            if (Animator)
                Animator.ChangeState(state, priority, duration);
        }

        /// <summary>
        /// Runs the controllers: statuses, the cast, then chase or attack, movement and weapon.
        /// </summary>
        void Update()
        {
            if (Owner == null || IsDestroyed)
                return;

            float deltaTime = Time.deltaTime;
            Controllers.StatusController.Tick(deltaTime);
            if (IsDestroyed)
                return;
            Controllers.AbilityController.Tick(deltaTime);
            if (IsDestroyed)
                return;

            WeaponController weapon = Controllers.WeaponController;
            MovementController movement = Controllers.MovementController;
            if (State == UnitStates.MovingToTarget || State == UnitStates.AttackingUnit)
            {
                if (!movement.TargetUnit)
                {
                    Halt();
                    State = UnitStates.Idle;
                }
                else if (weapon.InRange)
                    State = UnitStates.AttackingUnit;
                else if (weapon.State == WeaponController.States.Begin)
                    State = UnitStates.MovingToTarget;
            }

            movement.Tick(State != UnitStates.MovingToPosition && State != UnitStates.MovingToTarget);
            if (State == UnitStates.MovingToPosition && movement.Arrived)
            {
                movement.Stop();
                State = UnitStates.Idle;
            }
            weapon.Tick(deltaTime, State == UnitStates.AttackingUnit && weapon.InRange);
            Animate(AnimationStates.Move, 0, 0f);
        }
    }
}
