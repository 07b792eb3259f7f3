// Stand-in for UnityEngine.GameObject (Unity engine): components, activation, tags, scene searches and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        // The scene's root objects, in the order they became roots.
        internal static readonly List<GameObject> roots = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        internal bool template, kept, activeSelfField = true;
        readonly Transform _transform;

        public GameObject(string name) : this(name, false) { }

        // A template (prefab) or an object being copied is outside the scene: no lifecycle, not found.
        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            _transform = (Transform)AddRaw(typeof(Transform));
            if (!template) roots.Add(this);
        }

        /// <summary>
        /// Any string is accepted in this stub, unlike Unity, which throws when the tag is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get { return activeSelfField && !destroyed && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            Lifecycle.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        // On an active scene object the component gets Awake and OnEnable at once.
        public Component AddComponent(Type componentType)
        {
            // Only the requested type is added: types named by RequireComponent on it are not
            // added alongside, unlike Unity, which adds them too.
            Component c = AddRaw(componentType);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !template && activeInHierarchy) Lifecycle.Enable(mb);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour) Lifecycle.Disable((MonoBehaviour)c);
            Erase(c);
            components.Remove(c);
        }

        // OnDestroy reaches scripts that were ever awake.
        static void Erase(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken) Lifecycle.Call(mb, Lifecycle.Of(mb).OnDestroy);
            Coroutine.StopAll(c);
            c.destroyed = true;
        }

        internal void DestroyTree()
        {
            if (activeInHierarchy && !template)
            {
                activeSelfField = false;
                Lifecycle.ActiveChanged(this, true);
            }
            _transform.Detach();
            foreach (GameObject g in Tree(this, true))
            {
                foreach (Component c in g.components.ToArray()) Erase(c);
                g.destroyed = true;
            }
        }

        internal void SetKept(bool value)
        {
            kept = value;
            for (int i = 0; i < _transform.childCount; i++) _transform.GetChild(i).gameObject.SetKept(value);
        }

        // A finished copy joins the scene as a root; its active objects get Awake and OnEnable in hierarchy order.
        internal void EnterScene()
        {
            foreach (GameObject g in Tree(this, true)) g.template = false;
            roots.Add(this);
            if (activeInHierarchy) Lifecycle.Activate(this);
        }

        // This object and its descendants, depth first; inactive ones and their children left out unless asked.
        internal static List<GameObject> Tree(GameObject top, bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            AddTree(top, includeInactive, list);
            return list;
        }

        static void AddTree(GameObject g, bool includeInactive, List<GameObject> list)
        {
            if (!includeInactive && !g.activeSelfField) return;
            list.Add(g);
            for (int i = 0; i < g._transform.childCount; i++) AddTree(g._transform.GetChild(i).gameObject, includeInactive, list);
        }

        internal static List<GameObject> SceneObjects(bool includeInactive)
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject r in roots) AddTree(r, includeInactive, list);
            return list;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T) return (T)(object)c;
            return default(T);
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components) if (c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy)
                foreach (GameObject g in Tree(this, includeInactive)) list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }

        internal T GetComponentInParent<T>()
        {
            for (Transform t = _transform; t != null; t = t.parent)
            {
                T c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent<T>() : default(T);
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// Matches whole names only, unlike Unity, which treats a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in SceneObjects(false)) if (g.name == name) return g;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in SceneObjects(false)) if (g.tag == tag) return g;
            return null;
        }

        // Calls the method by name on every script of this object; a method with no parameter takes any call.
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (Deliver(methodName, value) == 0 && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
        }

        // The same on this object and each of its ancestors.
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            int n = 0;
            for (Transform t = _transform; t != null; t = t.parent) n += t.gameObject.Deliver(methodName, value);
            if (n == 0 && options == SendMessageOptions.RequireReceiver) NoReceiver(methodName);
        }

        void NoReceiver(string methodName) { Debug.LogError("SendMessage " + methodName + " has no receiver!"); }

        int Deliver(string methodName, object value)
        {
            if (!activeInHierarchy) return 0;
            int n = 0;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                object[] args;
                System.Reflection.MethodInfo m = Lifecycle.MessageTarget(mb.GetType(), methodName, value, out args);
                if (m == null) continue;
                n++;
                Lifecycle.Call(mb, m, args);
            }
            return n;
        }
    }
}
