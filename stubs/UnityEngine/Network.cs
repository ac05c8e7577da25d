// Stands in for Unity's networking (Network, NetworkView): a local host that is neither server nor client.
using System.Reflection;

namespace UnityEngine
{
    public enum RPCMode { Server = 0 }

    public static class Network
    {
        public static bool isServer { get { return false; } }
        public static bool isClient { get { return false; } }

        // Not connected: nothing to close.
        public static void Disconnect() { }
    }

    public sealed class NetworkView : Behaviour
    {
        // With no server to send to, the call runs here: the [RPC] method of that name on each
        // script of this object.
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            foreach (MonoBehaviour script in gameObject.GetComponentsInChildren<MonoBehaviour>())
            {
                MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (script.gameObject == gameObject && method != null && method.IsDefined(typeof(RPC), true)) method.Invoke(script, args);
            }
        }
    }
}
