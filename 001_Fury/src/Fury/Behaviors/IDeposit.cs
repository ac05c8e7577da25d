using Fury.Database;

namespace Fury.Behaviors
{
    /// <summary>
    /// Changes to the token stacks of a deposit, sent through the Manager.
    /// </summary>
    public interface IDeposit
    {
        void CreateTokenStack(Token token, byte[] state);
        void RemoveTokenStack(Stack stack);
        void ModifyTokenStackState(Stack stack, byte index, byte val);
    }
}
