/*
 * Acts as the IDeposit for one deposit by passing each token-stack call on to the Manager
 * singleton, tagged with this deposit's Identifier. Calls with a null token or stack return
 * without doing anything. Creating a stack takes a fresh body ID from Manager.Instance.NewBodyID.
 */
using UnityEngine;
using Fury.Database;
namespace Fury.Behaviors
{
    /// <summary>
    /// Communicate with the DepositBehavior script belonging to the deposit
    /// </summary>
    internal class DepositStub : IDeposit
    {
        internal DepositStub(int identifier, Deposit properties)
        {
            Identifier = identifier;
            Properties = properties;
        }
        // ---- Privates ---------------------
        void IDeposit.CreateTokenStack(Token token, byte[] state)
        {
            if (token == null)
                return;

            // The post-increment passes the current counter and then advances it: if the counter
            // is 40, the stack gets 40 and the counter becomes 41. The token goes over as its int
            // value.
            Manager.Instance.CreateStack(
                    Manager.Instance.NewBodyID++,
                    Identifier,
                    (int)token,
                    state,
                    Manager.Empty);
        }
        void IDeposit.RemoveTokenStack(Stack stack)
        {
            if (stack == null)
                return;

            Manager.Instance.RemoveStack(Identifier, stack.Identifier, Manager.Empty);
        }
        void IDeposit.ModifyTokenStackState(Stack stack, byte index, byte val)
        {
            if (stack == null)
                return;

            Manager.Instance.ModifyStackState(
                Identifier,
                stack.Identifier,
                index,
                val,
                Manager.Empty);
        }
        // ---- Public ----------------------
        public int Identifier { get; private set; }
        public Deposit Properties { get; private set; }
        /// <summary>
        /// This override is required for Dictionary to do its thing
        /// int.GetHashCode can just be forwarded
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Stubs hash by deposit number, so equal identifiers land in the same bucket.
            return Identifier;
        }
    }
}
