/*
 * Names the kinds of commander that a map seat, Map.CommanderSlot, can take.
 */
namespace Fury.Database
{
    public enum CommanderTypes
    {
        Player,
        Event
    }
}
