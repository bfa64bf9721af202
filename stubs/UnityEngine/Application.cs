// Stand-in for UnityEngine's Application (engine stand-in, not the real engine).
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying
        {
            // Always true in this stub; Unity gives false in the editor outside Play mode.
            get { return true; }
        }

        public static string dataPath
        {
            get { return EngineHost.DataPath; }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(EngineHost.DataPath, "StreamingAssets"); }
        }

        public static string companyName
        {
            get { return "GameCompany"; }
        }

        public static void LoadLevel(string name)
        {
            EngineHost.LoadScene(name);
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return EngineHost.LoadSceneAsync(levelName, false);
        }

        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            return EngineHost.LoadSceneAsync(levelName, true);
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }
}
