// Stand-in for the Unity engine's UnityEngine.SystemInfo: this host has no motion sensors unless it sets them.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static bool supportsAccelerometer { get; set; }
        public static bool supportsGyroscope { get; set; }
    }
}
