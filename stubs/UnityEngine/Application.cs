// Stand-in for UnityEngine.Application: the data folder, the loaded scene, quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder in GAME_DATA_DIR, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".retroracers") : dir;
            }
        }

        public static string loadedLevelName
        {
            get { return Engine.s_sceneName; }
        }

        /// <summary>The game runs as a player's build, never in the editor.</summary>
        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>Quits the game as the host's quit command does.</summary>
        public static void Quit()
        {
            StandIn.Player.Quit();
        }

        public static void LoadLevel(string p_name)
        {
            Engine.LoadScene(p_name);
        }

    }
}
