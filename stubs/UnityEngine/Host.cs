// The host's side of the engine stand-in: settings, scene builders and the frame loop.
// Only the host program (example/) and the tests call it; the game never does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        // Folder that Resources.Load reads.
        public static string DataFolder = "Resources";
        // Folder behind Application.persistentDataPath (PlayerPrefs and the game's files).
        public static string PersistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        // Named hosts that WWW sends to a loopback address instead, e.g. "api.adnetwork.example" -> "127.0.0.1:5071".
        public static readonly Dictionary<string, string> HostMap = new Dictionary<string, string>();
        // Every line the game logged through Debug, in order.
        public static readonly List<string> Logged = new List<string>();

        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static string pendingLevel;

        public static void Seed(int seed) { Random.SetSeed(seed); }

        // Registers how the scene of that name is built; the order gives the level index.
        public static void RegisterScene(string name, Action build)
        {
            scenes.RemoveAll(s => s.Key == name);
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Runs one frame of dt seconds.
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            var list = behaviours.ToArray();
            foreach (var b in list)
                if (b.live && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
            // A press on a collider sends OnMouseDown to the scripts of its object.
            if (Input.GetMouseButtonDown(0) && Camera.main && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit hit, float.MaxValue))
                foreach (var c in hit.collider.gameObject.components.ToArray()) if (c is MonoBehaviour mb && mb.live) Send(mb, "OnMouseDown");
            foreach (var b in list) if (b.live && b.started && !b.destroyed) Send(b, "Update");
            foreach (var c in coroutines.ToArray()) c.Step();
            foreach (var b in list) if (b.live && b.started && !b.destroyed) Send(b, "LateUpdate");
            foreach (var go in GameObject.All.ToArray())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToArray()) if (c.isEnabled && !c.destroyed) c.EngineUpdate();
            foreach (var b in behaviours.ToArray())
                if (b.live && !b.destroyed && Message(b.GetType(), "OnGUI") != null) { GUI.BeginOnGUI(); Send(b, "OnGUI"); }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (!o.destroyed) DestroyNow(o);
            }
            if (pendingLevel == null) return;
            string name = pendingLevel;
            pendingLevel = null;
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered."); return; }
            foreach (var go in GameObject.All.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
            Application.loadedLevelName = name;
            Time.timeSinceLevelLoad = 0;
            scenes[index].Value();
            foreach (var b in behaviours.ToArray()) if (b.live && !b.destroyed) Send(b, "OnLevelWasLoaded", index);
        }

        internal static void LoadLevel(string name) { pendingLevel = name; }

        // Every object of the scene, active or not.
        public static IEnumerable<GameObject> Objects { get { return GameObject.All; } }

        // The object at a path of names from a root ("a/b"), active or not.
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (var go in GameObject.All.ToArray())
            {
                if (go.name != parts[0] || go.transform.parent != null) continue;
                Transform found = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (found) return found.gameObject;
            }
            return null;
        }

        // Sends OnApplicationQuit to every script, as the engine does when the program ends.
        public static void Quit()
        {
            foreach (var b in behaviours.ToArray()) if (!b.destroyed) Send(b, "OnApplicationQuit");
        }

        // Destroys every object and clears the engine's state, for a fresh start in the same process.
        public static void Reset()
        {
            foreach (var go in GameObject.All.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            GameObject.All.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingLevel = null;
            Application.loadedLevelName = "";
            Time.Reset();
            Resources.Clear();
            PlayerPrefs.Reload();
            Network.Disconnect();
            Logged.Clear();
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.transform.SetParentSilently(null);
                go.transform.destroyed = true;
                GameObject.All.Remove(go);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Send(mb, "OnDisable"); }
                    if (mb.awoken) Send(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        // The message method of that name on the type or its bases, public or not.
        static MethodInfo Message(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (messages.TryGetValue(key, out var found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return messages[key] = found;
        }

        // Calls a message on a script; an exception is logged and the frame goes on, as in the engine.
        internal static void Send(MonoBehaviour target, string name, params object[] args)
        {
            MethodInfo m = Message(target.GetType(), name);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            if (c.Advance()) coroutines.Add(c);
        }

        // A running iterator; what it yields says when it goes on.
        class Coroutine
        {
            readonly MonoBehaviour owner;
            readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            object waitingFor;
            float resumeAt;
            int lastFrame;

            public Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }

            public void Step()
            {
                if (!owner || !owner.gameObject.activeInHierarchy) { coroutines.Remove(this); return; }
                if (lastFrame == Time.frameCount) return;
                if (waitingFor is WaitForSeconds && Time.time < resumeAt) return;
                if (waitingFor is WWW www && !www.isDone) return;
                if (waitingFor is AsyncOperation op && !op.isDone) return;
                if (!Advance()) coroutines.Remove(this);
            }

            // Runs the iterator to its next yield; false once it has ended.
            public bool Advance()
            {
                lastFrame = Time.frameCount;
                while (stack.Count > 0)
                {
                    bool more;
                    try { more = stack.Peek().MoveNext(); }
                    catch (Exception e) { Debug.LogError(e); return false; }
                    if (!more) { stack.Pop(); continue; }
                    waitingFor = stack.Peek().Current;
                    if (waitingFor is IEnumerator nested) { stack.Push(nested); continue; }
                    if (waitingFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                    return true;
                }
                return false;
            }
        }
    }
}
