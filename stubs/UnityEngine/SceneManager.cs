// Stand-in for UnityEngine.SceneManagement (Unity engine): a scene load, at the end of the frame, clears the scene and raises sceneLoaded.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene? _pending;

        // Whoever builds the scenes' content listens here (the host).
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(int sceneBuildIndex) { _pending = new Scene { buildIndex = sceneBuildIndex }; }
        public static void LoadScene(string sceneName) { _pending = new Scene { buildIndex = -1 }; }

        // Root objects not kept by DontDestroyOnLoad are destroyed, then the new scene is announced.
        internal static void Flush()
        {
            if (_pending == null) return;
            Scene scene = _pending.Value;
            _pending = null;
            foreach (GameObject root in GameObject.roots.ToArray()) if (!root.kept) Object.DestroyImmediate(root);
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler != null) handler(scene, LoadSceneMode.Single);
        }

        internal static void Clear()
        {
            _pending = null;
            sceneLoaded = null;
        }
    }
}
