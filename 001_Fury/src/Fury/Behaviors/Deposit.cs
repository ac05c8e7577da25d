using Fury.Database;

namespace Fury.Behaviors
{
    /// <summary>
    /// A container of token stacks in the world, one stack for each of its Tokens (state 1),
    /// which a unit can loot.
    /// </summary>
    public class Deposit : Targetable
    {
        public Token[] Tokens = new Token[0];

        void Start()
        {
            Identifier = Manager.Instance.NewBodyID++;
            Manager.Instance.Register(Identifier, this);
            IDeposit stub = new DepositStub(Identifier, this);
            foreach (var token in Tokens)
                stub.CreateTokenStack(token, new byte[] { 1 });
        }

        public void Kill()
        {
            Destroy(gameObject);
        }
    }
}
