using System.Collections.Generic;
using UnityEngine;
using Fury.Behaviors;

namespace Fury.Database
{
    /// <summary>
    /// An item asset held in stacks. Its identifier, given by the int conversion, is its place
    /// among the tokens converted so far.
    /// </summary>
    public class Token : ChangeSource
    {
        static readonly List<Token> Known = new List<Token>();

        public Texture2D Icon;

        /// <summary>
        /// Called after one of a stack's states changed from oldVal to newVal.
        /// </summary>
        public virtual void OnTokenStackStateChanged(Stack stack, byte index, short oldVal, short newVal)
        {
        }

        public static explicit operator int(Token token)
        {
            int identifier = Known.IndexOf(token);
            if (identifier < 0)
            {
                identifier = Known.Count;
                Known.Add(token);
            }
            return identifier;
        }

        internal static Token Find(int identifier)
        {
            return Known[identifier];
        }
    }
}
