/// <summary>
/// A component with no fields or methods; adding it changes nothing.
/// </summary>
public class dsa : UnityEngine.MonoBehaviour
{

}
