// The scene of the SDK's demo panel: only TSManager's object (its Awake adds DalvevanManager).
using Dalvevan;
using UnityEngine;

public static class AdDemo
{
    public static void RegisterScenes()
    {
        Host.RegisterScene("TSManager", Build);
    }

    static void Build()
    {
        // The SDK's debug log shows each request to the ad network and its session id.
        new GameObject("TSManager").AddComponent<TSManager>().adManager.SetLoggerLevel(LOGGER_LEVEL.DEBUG);
    }
}
