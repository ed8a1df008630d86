// Stand-in for the Unity engine's UnityEngine.Application, Screen and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string m_persistent_data_path;
        // The host sets it so that each run and each test can have its own folder.
        public static string persistentDataPath
        {
            get
            {
                if (m_persistent_data_path == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "game_save");
                return m_persistent_data_path;
            }
            set { m_persistent_data_path = value; Directory.CreateDirectory(value); }
        }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer; } }
        public static string version { get; set; } = "1.0";
        public static int targetFrameRate { get; set; } = 30;
        public static readonly List<string> opened_urls = new List<string>();
        /// <summary>
        /// The URL is only recorded in opened_urls; Unity opens it with the system.
        /// </summary>
        public static void OpenURL(string url) { opened_urls.Add(url); }
        /// <summary>
        /// Does nothing here; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; }
        public static float dpi { get { return 160f; } }
        public static void SetResolution(int w, int h, bool full_screen) { width = w; height = h; fullScreen = full_screen; }
        // For the host: a new start has the device's own resolution again.
        internal static void reset() { width = 1920; height = 1080; fullScreen = true; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and Save writes nothing, so nothing outlasts the process;
        /// Unity stores them on the device.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int fallback = 0) { return values.TryGetValue(key, out var v) && v is int i ? i : fallback; }
        public static float GetFloat(string key, float fallback = 0f) { return values.TryGetValue(key, out var v) && v is float f ? f : fallback; }
        public static string GetString(string key, string fallback = "") { return values.TryGetValue(key, out var v) && v is string s ? s : fallback; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }
}
