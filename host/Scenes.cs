using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>The builders of the game's scenes: each creates the scene's root objects with the game's components.</summary>
    public static class Scenes
    {
        private static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();

        public static void Register()
        {
            foreach (KeyValuePair<string, Action> scene in s_builders)
            {
                Player.Register(scene.Key, scene.Value);
            }
        }

        /// <summary>The scene's builder; an empty scene for one the game has not built yet.</summary>
        public static Action Builder(string p_scene)
        {
            return s_builders.TryGetValue(p_scene, out Action builder) ? builder : () => { };
        }
    }
}
