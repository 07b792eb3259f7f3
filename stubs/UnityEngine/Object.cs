// Stand-in for UnityEngine.Object (Unity engine): names, null once destroyed, Destroy, Instantiate (serialized-field copy) and scene searches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        string _name = "";
        internal bool destroyed;

        // A component shares its object's name.
        public string name
        {
            get { Component c = this as Component; return c != null && c.go != null ? c.go.name : _name; }
            set { Component c = this as Component; if (c != null && c.go != null) c.go.name = value; else _name = value; }
        }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        // A destroyed object equals null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Done at the end of the frame.
        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.destroyed && !EngineHost.pendingDestroy.Contains(obj)) EngineHost.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            if (go != null) go.DestroyTree();
            else if (c is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (c != null) c.go.RemoveComponent(c);
            else obj.destroyed = true;
        }

        // Keeps the object's whole tree (its root) through scene loads.
        public static void DontDestroyOnLoad(Object target)
        {
            Component c = target as Component;
            GameObject go = c != null ? c.go : target as GameObject;
            // Here a child keeps its whole root tree with no message; Unity accepts only root
            // objects or their components and logs a warning for any other.
            if (go != null) go.transform.root.gameObject.SetKept(true);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Active scene objects only, in hierarchy order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject g in GameObject.SceneObjects(false))
            {
                if (g is T) found.Add((T)(Object)g);
                foreach (Component c in g.components) if (c is T) found.Add((T)(Object)c);
            }
            return found.ToArray();
        }

        // A GameObject (or a component's object) is copied with its children, components and serialized fields;
        // references inside the copy point at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            Component comp = original as Component;
            // Unity also copies an Object that is neither a GameObject nor a Component, such as a
            // Material; here that cast fails and throws.
            GameObject source = comp != null ? comp.go : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = Build(source, null, map);
            foreach (KeyValuePair<Object, Object> p in map)
            {
                if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map, 0);
                Behaviour b = p.Key as Behaviour;
                if (b != null) ((Behaviour)p.Value).enabledField = b.enabledField;
            }
            clone.name = source.name + "(Clone)";
            clone.EnterScene();
            return (T)map[original];
        }

        // The copy's tree, built outside the scene so that no lifecycle runs until it is complete.
        static GameObject Build(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject d = new GameObject(s.name, true);
            d.tag = s.tag;
            d.layer = s.layer;
            d.activeSelfField = s.activeSelf;
            if (parent != null) d.transform.Attach(parent);
            d.transform.CopyPose(s.transform);
            map[s] = d;
            map[s.transform] = d.transform;
            foreach (Component c in s.components) if (!(c is Transform)) map[c] = d.AddRaw(c.GetType());
            for (int i = 0; i < s.transform.childCount; i++) Build(s.transform.GetChild(i).gameObject, d.transform, map);
            return d;
        }

        static readonly Dictionary<Type, FieldInfo[]> _serialFields = new Dictionary<Type, FieldInfo[]>();

        // The fields the engine serializes: a script's public and [SerializeField] ones, all of an engine part's own,
        // of types it can store. The engine's base classes hold no such fields.
        internal static FieldInfo[] SerialFields(Type type)
        {
            FieldInfo[] fields;
            if (_serialFields.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Storable(f.FieldType))
                        list.Add(f);
            }
            return _serialFields[type] = list.ToArray();
        }

        internal static bool IsEngineType(Type t) { return t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly; }

        internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static bool Storable(Type t)
        {
            // Unity stores no array or list whose elements are themselves arrays or lists; this
            // check accepts them.
            if (t.IsArray) return t.GetArrayRank() == 1 && Storable(t.GetElementType());
            if (IsList(t)) return Storable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            // Unity stores a custom class or struct only when it is marked [Serializable] and is
            // not abstract; here any type from outside the System, Microsoft, netstandard and
            // Newtonsoft.Json assemblies counts.
            string asm = t.Assembly.GetName().Name;
            return !(asm.StartsWith("System") || asm.StartsWith("Microsoft") || asm == "netstandard" || asm == "Newtonsoft.Json" || t.Assembly == typeof(object).Assembly);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerialFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Type t = v.GetType();
            if (t == typeof(string) || t.IsPrimitive || t.IsEnum || (t.IsValueType && IsEngineType(t))) return v;
            Array a = v as Array;
            if (a != null)
            {
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return r;
            }
            if (IsList(t))
            {
                IList r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth));
                return r;
            }
            if (depth > 7) return null;
            object n = Activator.CreateInstance(t, true);
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }
}
