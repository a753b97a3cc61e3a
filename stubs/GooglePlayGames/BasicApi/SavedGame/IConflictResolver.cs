// Stand-in for GooglePlayGames.BasicApi.SavedGame.IConflictResolver: picks the copy that wins a conflict (never asked here: one device).
namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata p_chosen);
    }
}
