// Stand-in for UnityEngine.SceneManagement (engine stand-in, not the real engine).
namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace; loading goes through the same path as Application.LoadLevel.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EngineHost.LoadScene(sceneName);
        }
    }
}
