using UnityEngine;

namespace Fury.Database
{
    /// <summary>
    /// A unit type: its prefab and the stats its units read (_Health is the max health,
    /// _MoveRate the speed, _Weapon and _cost the weapon and the gold it costs).
    /// </summary>
    public class Unit : ScriptableObject
    {
        public GameObject Prefab;
        public float Height;
        public Ability[] Abilities = new Ability[0];
        public int _Health;
        public float _MoveRate;
        public Weapon _Weapon;
        public int _cost;
        /// <summary>
        /// Most units of this type a side keeps alive.
        /// </summary>
        public int maximum;
        /// <summary>
        /// Fallen resources needed before the enemy sends this type.
        /// </summary>
        public int trigger;

        public Weapon Weapon { get { return _Weapon; } }

        public int cost { get { return _cost; } }

        /// <summary>
        /// Called when a unit of this type dies, after Manager.OnUnitDead.
        /// </summary>
        public virtual void OnDead(Fury.Behaviors.Unit corpse, Fury.Behaviors.Unit killer)
        {
        }
    }
}
