using UnityEngine;

namespace Fury.Database
{
    /// <summary>
    /// A kind of energy a unit holds an amount of.
    /// </summary>
    public class Energy : ScriptableObject
    {
    }
}
