/*
 * What Manager.CreateUnit returns for a new unit: its identifier, read-only.
 */
namespace Fury.Behaviors
{
    public interface IUnit
    {
        int Identifier { get; }
    }
}
