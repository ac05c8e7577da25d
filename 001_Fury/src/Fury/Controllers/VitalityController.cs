using System;
using System.Collections.Generic;
using Fury.Database;
using Unit = Fury.Behaviors.Unit;

namespace Fury.Controllers
{
    /// <summary>
    /// A unit's health, kept between 0 and the unit type's _Health, and its energies.
    /// </summary>
    public class VitalityController
    {
        readonly Unit Unit;
        readonly Dictionary<Energy, int> Energies = new Dictionary<Energy, int>();
        int health;

        internal VitalityController(Unit unit)
        {
            Unit = unit;
        }

        public int MaxHealth { get { return Unit.Properties._Health; } }

        public int Health
        {
            get { return health; }
            set { health = Math.Max(0, Math.Min(value, MaxHealth)); }
        }

        /// <summary>
        /// Health over max health, e.g. 30 of 120 gives 0.25; 0 when the max is 0.
        /// </summary>
        public float HealthPercentage { get { return MaxHealth > 0 ? (float)health / MaxHealth : 0f; } }

        /// <summary>
        /// Adds amount to the unit's energy of that kind, which never drops below 0.
        /// </summary>
        internal void ModifyEnergy(Energy energy, int amount)
        {
            int current;
            Energies.TryGetValue(energy, out current);
            Energies[energy] = Math.Max(0, current + amount);
        }
    }
}
