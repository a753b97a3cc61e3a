using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>Plays the engine's part in starting the game: registers the scenes and loads the first one.</summary>
    public static class Launcher
    {
        /// <summary>Starts a scene; a component type named by p_add is put on its own object in that first scene.</summary>
        public static void Start(string p_scene = "title", string p_add = null)
        {
            Scenes.Register();
            if (p_add != null)
            {
                Type type = typeof(ActionExtensionMethods).Assembly.GetTypes().FirstOrDefault(t => t.Name == p_add || t.FullName == p_add);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    throw new ArgumentException("No component type named " + p_add);
                }
                Action build = Scenes.Builder(p_scene);
                Player.Register(p_scene, () =>
                {
                    build();
                    Player.Fill(new GameObject(type.Name).AddComponent(type));
                });
            }
            Player.Start(p_scene);
        }
    }
}
