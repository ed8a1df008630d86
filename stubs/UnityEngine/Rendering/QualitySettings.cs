// Stand-in for the Unity engine's UnityEngine.QualitySettings (the engine's default quality levels).
namespace UnityEngine
{
    public static class QualitySettings
    {
        static int level = 5;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, names.Length - 1);
    }
}
