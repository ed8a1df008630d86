// Stand-in for the Unity engine's UnityEngine.Debug: the log goes to standard error and is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// While this is true, Log, LogWarning and LogError print nothing, unlike Unity's console,
        /// which always shows them. LogException prints regardless.
        /// </summary>
        public static bool quiet = true;
        public static readonly List<string> errors = new List<string>();
        static void write(string kind, object message)
        {
            if (!quiet) Console.Error.WriteLine(kind + message);
        }
        public static void Log(object message) { write("", message); }
        public static void Log(object message, Object context) { write("", message); }
        public static void LogFormat(string format, params object[] args) { write("", string.Format(format, args)); }
        public static void LogWarning(object message) { write("warning: ", message); }
        public static void LogWarning(object message, Object context) { write("warning: ", message); }
        public static void LogError(object message) { errors.Add(message + ""); write("error: ", message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e)
        {
            errors.Add(e.ToString());
            Console.Error.WriteLine("exception: " + e);
        }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
    }
}
