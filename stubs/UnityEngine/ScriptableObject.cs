// Stand-in for UnityEngine.ScriptableObject: a data asset, loaded by Resources.
namespace UnityEngine
{
    public class ScriptableObject : Object { }
}
