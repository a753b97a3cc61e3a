// Stand-in for GooglePlayGames.BasicApi.SavedGame.SavedGameRequestStatus: the answer to a saved-game request.
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        InternalError,
        AuthenticationError,
        BadInputError
    }
}
