using System;
using System.Linq;
using com.branevia.retroracers.model.item.game.race;
using UnityEngine;
using UnityEngine.StandIn;

namespace Host
{
    /// <summary>Plays the engine's part in starting the game: registers the scenes and loads the first one.</summary>
    public static class Launcher
    {
        /// <summary>
        /// Starts a scene; a component type named by p_add is put on its own object in that first scene. An unknown scene or
        /// type, a race of a map city the full game's purchase locks (as the map's F2PManager would), or a race the player
        /// has not reached (as the map's race panel would), is refused.
        /// </summary>
        public static void Start(string p_scene = "title", string p_add = null)
        {
            Scenes.Register();
            Action build = Scenes.Builder(p_scene);
            if (build == null)
            {
                throw new ArgumentException("No scene named " + p_scene);
            }
            Race race = GameItemContainer.Instance.GetGameItem<Race>(p_scene);
            if (race != null)
            {
                // The launch's validation, as the splash runs it, gives the profile the races reached.
                PlayerItemValidator.Validate();
                if (!UserProfilePersistence.Instance.IsGameUnlocked() && !Scenes.FreeCities().Contains(race.CityId)
                    && GameItemContainer.Instance.GetValidCups().Exists(cup => cup.CityIds.Contains(race.CityId)))
                {
                    throw new ArgumentException("The race " + p_scene + " is locked: its city is in the full game, which is not bought");
                }
                if (!PlayerItemContainer.Instance.HasPlayerItem(race.ItemId))
                {
                    throw new ArgumentException("The race " + p_scene + " is not reached yet on this profile");
                }
            }
            if (p_add != null)
            {
                Type type = typeof(ActionExtensionMethods).Assembly.GetTypes().FirstOrDefault(t => t.Name == p_add || t.FullName == p_add);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    throw new ArgumentException("No component type named " + p_add);
                }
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
