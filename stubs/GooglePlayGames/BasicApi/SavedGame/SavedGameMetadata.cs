// Part of the Play Games stand-in: a saved game's metadata.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    internal sealed class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename { get; set; }

        public string Description { get; set; }

        public TimeSpan TotalTimePlayed { get; set; }

        public override string ToString()
        {
            return Filename + " (\"" + Description + "\", played " + TotalTimePlayed + ")";
        }
    }
}
