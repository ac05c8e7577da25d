using UnityEngine;

/// <summary>
/// The purchase panels opened from the title and fusion screens (0: rubies and gold, 1:
/// harvesters); set in the scene.
/// </summary>
public class FragmentManager : MonoBehaviour
{
    public static FragmentManager instance;
    public UIPanel[] panels;

    void Awake()
    {
        instance = this;
    }

    public void comein(int index)
    {
        panels[index].StartTransition("Bring in Forward");
    }
}
