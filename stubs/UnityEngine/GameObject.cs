// Stand-in for UnityEngine.GameObject: name, tag, layer, active state, components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        // Every live object of the scene, in creation order (prefab templates are not in it).
        internal static readonly List<GameObject> All = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool keepOnLoad;
        bool activeSelfValue = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            Attach(new Transform());
            if (inScene) All.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Keeps returning the Transform after the object is destroyed, where Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws for a tag not
        /// defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public bool activeSelf { get { return activeSelfValue; } }

        public bool activeInHierarchy { get { return inScene && !destroyed && activeInTree; } }

        internal bool activeInTree
        {
            get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInTree); }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            activeSelfValue = value;
            RefreshState();
        }

        internal void SetActiveSilently(bool value) { activeSelfValue = value; }

        // Sends Awake/OnEnable/OnDisable to the behaviours of this tree whose state changed.
        internal void RefreshState()
        {
            foreach (var c in components.ToArray()) if (c is MonoBehaviour mb) mb.RefreshState();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.RefreshState();
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            if (inScene && c is MonoBehaviour mb) Host.behaviours.Add(mb);
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInTree) return null;
            var c = GetComponent(type);
            if (c) return c;
            foreach (Transform child in transform.children)
                if ((c = child.gameObject.GetComponentInChildren(type))) return c;
            return null;
        }

        public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found) where T : Component
        {
            if (!activeInTree) return;
            foreach (var c in components) if (c is T t && !c.destroyed) found.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(found);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        internal Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) mb.RefreshState();
            return c;
        }

        // Finds an active object by name, or by a path of names from a root ("a/b", "/a").
        public static GameObject Find(string name)
        {
            bool path = name.Contains("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in All)
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (path && go.transform.parent != null)) continue;
                if (parts.Length == 1) return go;
                var t = go.transform.Find(parts[1]);
                if (t && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
