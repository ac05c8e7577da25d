using UnityEngine;

namespace Fury.Database
{
    /// <summary>
    /// A map asset: the seats of its match.
    /// </summary>
    public class Map : ScriptableObject
    {
        public CommanderSlot[] Commanders = new CommanderSlot[0];

        [System.Serializable]
        public class CommanderSlot
        {
            public CommanderTypes CommanderType;
            public bool IsRequired;
            /// <summary>
            /// The Index of the commander that takes the seat.
            /// </summary>
            public int DefaultIndex;
        }
    }
}
