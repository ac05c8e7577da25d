using UnityEngine;

namespace Fury.Database
{
    /// <summary>
    /// What a health change comes from: an ability, a status, a weapon or a token.
    /// </summary>
    public class ChangeSource : ScriptableObject
    {
    }
}
