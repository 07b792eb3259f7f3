// Stand-in for UnityEngine.Resources and TextAsset (Unity engine): assets from the Resources folder beside the assemblies, names in any case.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text;

        /// <summary>
        /// Internal here, so only the stub's loader makes text assets. Unity's TextAsset also has a
        /// public constructor that takes the text.
        /// </summary>
        internal TextAsset(string text) { _text = text; }

        /// <summary>
        /// Only text is offered, and .bytes files are read as text too. Unity's TextAsset also has
        /// a bytes property with the raw contents.
        /// </summary>
        public string text { get { return _text; } }

        public override string ToString() { return _text; }
    }

    public static class Resources
    {
        static readonly string[] TextExtensions = { ".json", ".txt", ".csv", ".bytes" };
        static readonly Type[] ArtTypes = { typeof(Material), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(Mesh) };
        static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();
        static Dictionary<string, string> _files;

        // Every file under Resources, by its relative path in lower case.
        static Dictionary<string, string> Files
        {
            get
            {
                if (_files != null) return _files;
                _files = new Dictionary<string, string>();
                string root = Path.Combine(AppContext.BaseDirectory, "Resources");
                if (Directory.Exists(root))
                    foreach (string f in Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories))
                        _files[Path.GetRelativePath(root, f).Replace('\\', '/').ToLowerInvariant()] = f;
                return _files;
            }
        }

        internal static void Clear()
        {
            _loaded.Clear();
            _files = null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        // A loaded asset is the same object on every load. Missing art gives a blank stand-in named after the file.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path.Replace('\\', '/').Trim('/').ToLowerInvariant(), file;
            Object asset;
            if (_loaded.TryGetValue(systemTypeInstance.FullName + ":" + key, out asset) && asset != null) return asset;
            if (typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                GameObject prefab = null;
                if (_loaded.TryGetValue("prefab:" + key, out asset) && asset != null) prefab = (GameObject)asset;
                else if (Files.TryGetValue(key + ".prefab", out file)) _loaded["prefab:" + key] = prefab = PrefabLoader.Load(file);
                asset = prefab == null || systemTypeInstance.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(systemTypeInstance);
            }
            if (asset == null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
                foreach (string ext in TextExtensions)
                    if (asset == null && Files.TryGetValue(key + ext, out file))
                        asset = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            if (asset == null && Array.IndexOf(ArtTypes, systemTypeInstance) >= 0)
            {
                asset = (Object)Activator.CreateInstance(systemTypeInstance);
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
            }
            if (asset != null) _loaded[systemTypeInstance.FullName + ":" + key] = asset;
            return asset;
        }

        // Nothing is held that could be let go.
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}
