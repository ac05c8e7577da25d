// Stands in for Unity's networking (Network, NetworkView): a local host, the server of the match it
// hosts once InitializeServer is called (nobody connects), never a client.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum RPCMode { Server = 0 }

    public enum NetworkConnectionError { NoError = 0 }

    public static class Network
    {
        public static bool isServer { get; private set; }
        public static bool isClient { get { return false; } }

        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            isServer = true;
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect() { isServer = false; }
    }

    // What an [RPC] method may take last: the view a message came through, none for a direct call.
    public struct NetworkMessageInfo
    {
        public NetworkView networkView { get; internal set; }
    }

    public sealed class NetworkView : Behaviour
    {
        // With no server to send to, the call runs here: the [RPC] method of that name on each
        // script of this object, handed the message's info when it takes one.
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            foreach (MonoBehaviour script in gameObject.GetComponentsInChildren<MonoBehaviour>())
            {
                MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (script.gameObject == gameObject && method != null && method.IsDefined(typeof(RPC), true))
                    method.Invoke(script, method.GetParameters().Length > args.Length ? new List<object>(args) { new NetworkMessageInfo { networkView = this } }.ToArray() : args);
            }
        }
    }
}
