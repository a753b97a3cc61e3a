// Stand-in for GooglePlayGames.BasicApi.SavedGame.SelectUIStatus: how the saved-game picker was left.
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI,
        AuthenticationError
    }
}
