// Stand-in for UnityEngine.Application: the running program (desktop, not the editor).
namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string loadedLevelName { get; internal set; } = "";
        public static string persistentDataPath { get { System.IO.Directory.CreateDirectory(Host.PersistentDataPath); return Host.PersistentDataPath; } }

        // Loads the scene at the end of this frame: every root object not kept by DontDestroyOnLoad goes.
        public static void LoadLevel(string name) { Host.LoadLevel(name); }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
