using UnityEngine;

/// <summary>
/// Marks the battle's warning text objects (the "warningtext" prefab), which GameController keeps
/// hidden until needed.
/// </summary>
public class WarningText : MonoBehaviour
{
}
