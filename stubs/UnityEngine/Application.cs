// Stand-in for UnityEngine.Application: the data folder, the loaded scene, quitting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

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

        /// <summary>The loaded scene's index in the order the scenes were registered (the build's order).</summary>
        public static int loadedLevel
        {
            get { return Engine.s_scenes.Keys.ToList().IndexOf(Engine.s_sceneName); }
        }

        public static void LoadLevel(int p_index)
        {
            List<string> scenes = Engine.s_scenes.Keys.ToList();
            if (p_index < 0 || p_index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + p_index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Engine.LoadScene(scenes[p_index]);
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        /// <summary>Kept as plain state: frames run at the stand-in's fixed rate.</summary>
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string p_url)
        {
            Debug.Log("[Application] Open URL: " + p_url);
        }

    }
}
