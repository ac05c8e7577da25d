using Fury.Database;

namespace Fury.Behaviors
{
    /// <summary>
    /// A stack of one token held by a unit or deposit, with its states (e.g. state 0 is a
    /// consumable's count, or whether equipment is worn).
    /// </summary>
    public class Stack
    {
        internal Stack(int identifier, Token token, byte[] states, Targetable owner)
        {
            Identifier = identifier;
            Token = token;
            States = states;
            Owner = owner;
        }

        public int Identifier { get; private set; }
        public Token Token { get; private set; }
        public byte[] States { get; private set; }
        public Targetable Owner { get; private set; }
    }
}
