// Stand-in for GooglePlayGames.BasicApi.Quests.QuestUiResult: how the quests screen was left.
namespace GooglePlayGames.BasicApi.Quests
{
    public enum QuestUiResult
    {
        UserRequestsQuestAcceptance,
        UserRequestsMilestoneClaiming,
        UserCanceled,
        NotAuthorized
    }
}
