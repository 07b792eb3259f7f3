// Stand-in for UnityEngine.Debug (Unity engine): log lines on the console; errors are counted for the host and tests.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
        public static void LogWarning(object message) { Console.Out.WriteLine("WARNING: " + Text(message)); }

        public static void LogError(object message)
        {
            EngineHost.ErrorCount++;
            Console.Out.WriteLine("ERROR: " + Text(message));
        }

        internal static void LogException(Exception e) { LogError(e); }

        // Editor-only helpers: nothing to do here.
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
