// Stand-in for the Unity engine's prefab assets: a JSON file read into a GameObject template outside the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static bool _gameLoaded;

        sealed class Context
        {
            public string file;
            public GameObject root;
            public readonly List<KeyValuePair<Component, JObject>> fields = new List<KeyValuePair<Component, JObject>>();
        }

        // Objects and components first, then the fields, so that "#path" can point anywhere in the file.
        internal static GameObject Load(string file)
        {
            Context ctx = new Context { file = file };
            try
            {
                ctx.root = Build(JObject.Parse(File.ReadAllText(file)), null, Path.GetFileNameWithoutExtension(file), ctx);
                foreach (KeyValuePair<Component, JObject> p in ctx.fields)
                {
                    SetMembers(p.Key, p.Value, ctx);
                    FillEmpty(p.Key, 0);
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Prefab " + file + ": " + e.Message);
                return null;
            }
            return ctx.root;
        }

        static GameObject Build(JObject json, Transform parent, string defaultName, Context ctx)
        {
            GameObject go = new GameObject((string)json["name"] ?? defaultName, true);
            if (parent != null) go.transform.Attach(parent);
            foreach (JProperty p in json.Properties())
            {
                switch (p.Name)
                {
                    case "name": break;
                    case "tag": go.tag = (string)p.Value; break;
                    case "layer": go.layer = (int)p.Value; break;
                    case "active": go.activeSelfField = (bool)p.Value; break;
                    case "children":
                        foreach (JObject child in p.Value) Build(child, go.transform, "GameObject", ctx);
                        break;
                    case "components":
                        foreach (JObject c in p.Value)
                        {
                            Type type = FindType((string)c["type"]);
                            if (type == null) Error(ctx, "no component type " + c["type"]);
                            else ctx.fields.Add(new KeyValuePair<Component, JObject>(type == typeof(Transform) ? go.transform : go.AddRaw(type), c));
                        }
                        break;
                    default: Error(ctx, go.name + " has an unknown key " + p.Name); break;
                }
            }
            return go;
        }

        // A component class by its simple name, in any loaded assembly (the game's is loaded if it is not yet).
        static Type FindType(string name)
        {
            Type found;
            if (name == null) return null;
            if (_types.TryGetValue(name, out found)) return found;
            if (!_gameLoaded)
            {
                _gameLoaded = true;
                try { Assembly.Load("Game"); } catch (Exception) { }
            }
            // Unity finds a component's script by its asset GUID; here the first non-abstract
            // Component class with this simple name is used, whatever its namespace.
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || asm.GetName().Name.StartsWith("System") || asm.GetName().Name.StartsWith("Microsoft")) continue;
                Type[] types;
                try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && !t.IsAbstract && typeof(Component).IsAssignableFrom(t)) return _types[name] = t;
            }
            return null;
        }

        // Public fields, [SerializeField] fields or public settable properties, by name.
        static void SetMembers(object target, JObject json, Context ctx)
        {
            foreach (JProperty p in json.Properties())
            {
                if (p.Name == "type" && target is Component) continue;
                FieldInfo f = null;
                for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
                {
                    f = t.GetField(p.Name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    // Unlike Unity's loading, a public field marked [NonSerialized], or of a type
                    // Unity cannot store, such as a Dictionary, is still set from the file.
                    if (f != null && (f.IsInitOnly || !f.IsPublic && !f.IsDefined(typeof(SerializeField), false))) f = null;
                }
                // Unity's loading never sets properties; here a public setter is used when no
                // field of that name qualifies.
                PropertyInfo prop = f != null ? null : Array.Find(target.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public),
                    x => x.Name == p.Name && x.SetMethod != null && x.SetMethod.IsPublic);
                if (f == null && prop == null)
                {
                    Error(ctx, target.GetType().Name + " has no field " + p.Name);
                    continue;
                }
                try
                {
                    if (f != null) f.SetValue(target, Value(p.Value, f.FieldType, ctx));
                    else prop.SetValue(target, Value(p.Value, prop.PropertyType, ctx));
                }
                catch (Exception e)
                {
                    Error(ctx, target.GetType().Name + "." + p.Name + ": " + (e.InnerException ?? e).Message);
                }
            }
        }

        static object Value(JToken token, Type type, Context ctx)
        {
            if (token.Type == JTokenType.Null) return null;
            string s = token.Type == JTokenType.String ? (string)token : null;
            if (s != null && (typeof(Object).IsAssignableFrom(type) || type.IsInterface))
            {
                if (s.StartsWith("#")) return Reference(s.Substring(1), type, ctx);
                if (s.StartsWith("res:"))
                {
                    Object asset = Resources.Load(s.Substring(4), type);
                    if (asset == null) Error(ctx, "no resource " + s.Substring(4) + " of type " + type.Name);
                    return asset;
                }
            }
            if (s != null && type.IsEnum) return Enum.Parse(type, s, true);
            if (type.IsArray || Object.IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JArray items = token as JArray ?? new JArray(token);
                IList list = type.IsArray ? (IList)Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object v = Value(items[i], element, ctx);
                    if (type.IsArray) list[i] = v;
                    else list.Add(v);
                }
                return list;
            }
            if (token is JArray && type.IsValueType && !type.IsPrimitive) return Numbers((JArray)token, type);
            if (token is JObject && !typeof(Object).IsAssignableFrom(type))
            {
                object o = Activator.CreateInstance(type, true);
                SetMembers(o, (JObject)token, ctx);
                if (!type.IsValueType) FillEmpty(o, 0);
                return o;
            }
            return token.ToObject(type);
        }

        // A vector or colour from its numbers, in field order (a colour's alpha is 1 unless given).
        static object Numbers(JArray numbers, Type type)
        {
            object o = Activator.CreateInstance(type);
            FieldInfo alpha = type.GetField("a");
            if (alpha != null) alpha.SetValue(o, 1f);
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public);
            for (int i = 0; i < numbers.Count && i < fields.Length; i++) fields[i].SetValue(o, numbers[i].ToObject(fields[i].FieldType));
            return o;
        }

        // "#" is the root, "#A/B" the object at that path under it: as itself, or its component of the wanted type.
        static object Reference(string path, Type type, Context ctx)
        {
            Transform t = path.Length == 0 ? ctx.root.transform : ctx.root.transform.Find(path);
            if (t == null)
            {
                Error(ctx, "no object at #" + path);
                return null;
            }
            if (type.IsAssignableFrom(typeof(GameObject))) return t.gameObject;
            Component c = t.gameObject.GetComponent(type);
            if (c == null) Error(ctx, "no " + type.Name + " on #" + path);
            return c;
        }

        // As the engine's loading does: serialized strings, arrays, lists and [Serializable] class fields left empty are never null.
        static void FillEmpty(object target, int depth)
        {
            foreach (FieldInfo f in Object.SerialFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (Object.IsEngineType(f.DeclaringType) || f.GetValue(target) != null) continue;
                object v = null;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (Object.IsList(t)) v = Activator.CreateInstance(t);
                else if (depth < 7 && t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                    && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    v = Activator.CreateInstance(t, true);
                    FillEmpty(v, depth + 1);
                }
                if (v != null) f.SetValue(target, v);
            }
        }

        static void Error(Context ctx, string message) { Debug.LogError("Prefab " + ctx.file + ": " + message); }
    }
}
