using System;
using System.Collections.Generic;
using UnityEngine;
using Fury.General;

namespace Fury.Behaviors
{
    /// <summary>
    /// A side of the match, seated at Index of the map; Identifier is its place in
    /// Manager.Commanders.
    /// </summary>
    public class Commander
    {
        internal Commander(int identifier, int index, bool isLocal)
        {
            Identifier = identifier;
            Index = index;
            IsLocal = isLocal;
            Units = new ReadOnlyDictionary<int, Unit>();
        }

        public int Identifier { get; private set; }
        public int Index { get; private set; }
        /// <summary>
        /// True for the player of this program; AI commanders are not local.
        /// </summary>
        public bool IsLocal { get; private set; }
        public ReadOnlyDictionary<int, Unit> Units { get; private set; }

        /// <summary>
        /// Sends the units to spots on a circle around the position, about one unit's width
        /// apart: six units of radius 1 stand about 1.9 from it. One unit goes to the position.
        /// </summary>
        public void OrderGroupToPosition(IEnumerable<Unit> units, Vector3 position)
        {
            var group = new List<Unit>(units);
            for (int i = 0; i < group.Count; i++)
            {
                float distance = group.Count > 1 ? group[i].Radius * group.Count / (float)Math.PI : 0f;
                double angle = 2 * Math.PI * i / group.Count;
                group[i].Order(position + new Vector3((float)Math.Cos(angle), 0f, (float)Math.Sin(angle)) * distance);
            }
        }
    }
}
