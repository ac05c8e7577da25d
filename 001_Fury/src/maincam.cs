using UnityEngine;

/// <summary>
/// On the main camera: its position is copied by fakecam, and overlaycam (set in the scene) is the
/// camera that darkens the screen behind panels.
/// </summary>
public class maincam : MonoBehaviour
{
    public static maincam instance;
    public Camera overlaycam;

    void Awake()
    {
        instance = this;
    }
}
