// Stand-in for the Unity engine's player loop: the seams through which the host and tests run frames, reset the engine and feed input.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        // Debug.LogError calls (and logged script exceptions) since Reset.
        public static int ErrorCount { get; internal set; }

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        // One frame: time, pending Starts, Update, coroutines, LateUpdate, destroys, a scene load asked for, input reset.
        // Destroys and a scene load asked for between frames are done first.
        public static void RunFrame(float deltaTime)
        {
            EndOfFrame();
            Input.BeginFrame();
            Time.Advance(deltaTime);
            List<MonoBehaviour> scripts = Lifecycle.Scripts();
            foreach (MonoBehaviour mb in scripts)
                if (!mb.started && mb.onEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Lifecycle.Call(mb, Lifecycle.Of(mb).Start);
                }
            foreach (MonoBehaviour mb in scripts)
                if (mb.started && mb.onEnabled) Lifecycle.Call(mb, Lifecycle.Of(mb).Update);
            Coroutine.RunAll();
            foreach (MonoBehaviour mb in Lifecycle.Scripts())
                if (mb.started && mb.onEnabled) Lifecycle.Call(mb, Lifecycle.Of(mb).LateUpdate);
            EndOfFrame();
            Input.EndFrame();
        }

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] due = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in due) Object.DestroyImmediate(o);
            }
            SceneManager.Flush();
        }

        // Every object destroyed (kept ones too), pending work dropped, time, input and counters back to the start;
        // PlayerPrefs are read again from the current PERSISTENT_DATA_PATH; sceneLoaded listeners are dropped.
        public static void Reset()
        {
            foreach (GameObject root in GameObject.roots.ToArray()) Object.DestroyImmediate(root);
            GameObject.roots.Clear();
            pendingDestroy.Clear();
            Coroutine.running.Clear();
            SceneManager.Clear();
            Time.Clear();
            Input.Clear();
            PlayerPrefs.Reload();
            Resources.Clear();
            TouchScreenKeyboard.typed = null;
            ErrorCount = 0;
            QuitRequested = false;
        }

        // A prefab file read into a template (outside the scene), as Resources.Load reads one.
        public static GameObject LoadPrefabFile(string filePath) { return PrefabLoader.Load(filePath); }

        public static void PressButton(string name) { Input.Press(name); }

        public static void Tap(Vector2 screenPos) { Input.Tap(screenPos); }

        // What the player types on the next keyboard the game opens.
        public static void Type(string text) { TouchScreenKeyboard.typed = text; }
    }
}
