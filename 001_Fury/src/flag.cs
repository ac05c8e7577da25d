using UnityEngine;

/// <summary>
/// A stage marker on the world map, holding the best stars of its stage.
/// </summary>
public class flag : MonoBehaviour
{
    public int star;
}
