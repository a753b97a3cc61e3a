// Stand-in for GooglePlayGames.BasicApi.SavedGame.ConflictCallback: told of two copies of a saved game (never called here: one device).
namespace GooglePlayGames.BasicApi.SavedGame
{
    public delegate void ConflictCallback(IConflictResolver p_resolver, ISavedGameMetadata p_original, byte[] p_originalData,
        ISavedGameMetadata p_unmerged, byte[] p_unmergedData);
}
