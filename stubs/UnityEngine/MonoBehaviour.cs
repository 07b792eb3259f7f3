// Stand-in for UnityEngine.MonoBehaviour (Unity engine): scripts, their engine-called methods found by name, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;

        // Runs at once up to its first yield.
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Lifecycle.Method(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)Lifecycle.Call(this, m));
        }
    }

    // The engine-called methods of one script class: the most derived declaration of each name, any access.
    internal sealed class Magic
    {
        /// <summary>
        /// Only these seven names are looked up for a script; Unity calls more engine methods by
        /// name, FixedUpdate among them.
        /// </summary>
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
    }

    internal static class Lifecycle
    {
        static readonly Dictionary<Type, Magic> _magic = new Dictionary<Type, Magic>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> _messages = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Magic Of(MonoBehaviour mb)
        {
            Type t = mb.GetType();
            Magic m;
            if (_magic.TryGetValue(t, out m)) return m;
            m = new Magic {
                Awake = Method(t, "Awake"), OnEnable = Method(t, "OnEnable"), Start = Method(t, "Start"), Update = Method(t, "Update"),
                LateUpdate = Method(t, "LateUpdate"), OnDisable = Method(t, "OnDisable"), OnDestroy = Method(t, "OnDestroy") };
            return _magic[t] = m;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        // The overload a message by that name reaches: one taking the value, else one taking nothing.
        internal static MethodInfo MessageTarget(Type type, string name, object value, out object[] args)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!_messages.TryGetValue(type, out byName)) _messages[type] = byName = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                found = new MethodInfo[0];
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found.Length == 0; t = t.BaseType)
                    found = Array.FindAll(t.GetMethods(Declared), m => m.Name == name && m.GetParameters().Length <= 1);
                byName[name] = found;
            }
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in found)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) none = m;
                else if (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : !ps[0].ParameterType.IsValueType) one = m;
            }
            if (one != null && (value != null || none == null))
            {
                args = new object[] { value };
                return one;
            }
            args = null;
            return none;
        }

        // Errors inside a script are logged, and the engine goes on.
        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            if (m == null || mb.destroyed) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, Of(mb).Awake);
                if (mb.destroyed || !mb.go.activeInHierarchy) return;
            }
            if (mb.enabledField && !mb.onEnabled)
            {
                mb.onEnabled = true;
                Call(mb, Of(mb).OnEnable);
            }
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, Of(mb).OnDisable);
        }

        // After SetActive or a new parent: scripts of objects that came into or went out of the active hierarchy are told.
        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.template || go.destroyed || go.activeInHierarchy == wasActive) return;
            if (wasActive) Deactivate(go);
            else Activate(go);
        }

        internal static void Activate(GameObject go)
        {
            foreach (GameObject g in GameObject.Tree(go, false))
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && g.activeInHierarchy) Enable(mb);
                }
        }

        // Going inactive also stops the scripts' coroutines.
        static void Deactivate(GameObject go)
        {
            List<GameObject> tree = new List<GameObject> { go };
            for (int i = 0; i < go.transform.childCount; i++) tree.AddRange(GameObject.Tree(go.transform.GetChild(i).gameObject, false));
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || g.activeInHierarchy) continue;
                    Disable(mb);
                    Coroutine.StopAll(mb);
                }
        }

        // Scripts on active scene objects, in hierarchy order.
        internal static List<MonoBehaviour> Scripts()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in GameObject.SceneObjects(false))
                foreach (Component c in g.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) list.Add(mb);
                }
            return list;
        }
    }
}
