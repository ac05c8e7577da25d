// Stand-in for UnityEngine.Resources: loads the game's data by name from Host.DataFolder
// (formats: see ResourceReader). A resource is loaded once and shared, as in the engine.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly string[] extensions = { ".prefab", ".asset", ".txt", ".json", ".bytes", ".png", ".mat" };

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var found) && found) return found;
            string folder = Path.Combine(Host.DataFolder, Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            string file = !Directory.Exists(folder) ? null : extensions.Select(e => Path.Combine(folder, name + e)).FirstOrDefault(File.Exists);
            return file == null ? null : ResourceReader.Read(file, name, o => loaded[path] = o);
        }

        internal static void Clear() { loaded.Clear(); }
    }
}
