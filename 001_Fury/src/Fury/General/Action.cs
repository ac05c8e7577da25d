/*
 * Declares a delegate that takes one value of any type and returns nothing.
 */
namespace Fury.General
{
    public delegate void Action<T>(T arg);
}
