// Stand-in for UnityEngine.Application (Unity engine): an Android player in English; the data folder comes from PERSISTENT_DATA_PATH.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isEditor { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        // The folder named by PERSISTENT_DATA_PATH, else one under the user's local data folder; made if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        // There is no player to close: the host sees EngineHost.QuitRequested.
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }
}
