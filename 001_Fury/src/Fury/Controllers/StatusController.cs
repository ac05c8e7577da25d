using System;
using System.Collections.Generic;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

namespace Fury.Controllers
{
    /// <summary>
    /// The statuses a unit holds: each lasts its Duration, periodic ones tick every Period, and
    /// their modifiers scale health changes and speed.
    /// </summary>
    public class StatusController
    {
        class Held
        {
            public Status Status;
            public Unit From;
            public float Left;
            public float NextTick;
            public object Tag;
        }

        readonly Unit Unit;
        readonly List<Held> Statuses = new List<Held>();

        internal StatusController(Unit unit)
        {
            Unit = unit;
        }

        public bool IsStunned { get { return Statuses.Exists(h => h.Status.Stun); } }

        /// <summary>
        /// Adds the status, or restarts it (with the new giver) when the unit already holds it.
        /// </summary>
        internal void Add(Status status, Unit from)
        {
            if (status == null)
                return;

            Held held = Statuses.Find(h => h.Status == status);
            if (held == null)
            {
                var periodic = status as Status.IPeriodic;
                held = new Held { Status = status, NextTick = periodic == null ? 0f : periodic.Period };
                Statuses.Add(held);
            }
            held.From = from;
            held.Left = status.Duration;
        }

        /// <summary>
        /// The product of the modifiers of the held statuses of kind T (1 with none).
        /// </summary>
        internal float Modifier<T>(Func<T, Unit, float> modifier) where T : class
        {
            float product = 1f;
            foreach (var held in Statuses)
            {
                var kind = held.Status as T;
                if (kind != null)
                    product *= modifier(kind, held.From);
            }
            return product;
        }

        internal void Tick(float deltaTime)
        {
            foreach (var held in Statuses.ToArray())
            {
                var periodic = held.Status as Status.IPeriodic;
                if (periodic != null && (held.NextTick -= deltaTime) <= 0f)
                {
                    held.NextTick += periodic.Period;
                    held.Tag = periodic.OnUpdate(held.Tag, Unit, held.From);
                    if (Unit.IsDestroyed)
                        return;
                }
                if (held.Status.Duration > 0f && (held.Left -= deltaTime) <= 0f)
                    Statuses.Remove(held);
            }
        }
    }
}
