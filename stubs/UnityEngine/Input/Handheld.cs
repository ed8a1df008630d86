// Stand-in for the Unity engine's UnityEngine.Handheld.
namespace UnityEngine
{
    public static class Handheld
    {
        // How many times the device was asked to vibrate (for the host; there is no motor here).
        public static int vibrations { get; private set; }

        public static void Vibrate() { vibrations++; }
    }
}
