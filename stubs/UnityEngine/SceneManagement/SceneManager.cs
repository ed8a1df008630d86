// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneManager (the scripts only import its namespace).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
