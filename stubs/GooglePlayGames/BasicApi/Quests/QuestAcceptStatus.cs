// Stand-in for GooglePlayGames.BasicApi.Quests.QuestAcceptStatus: the answer to accepting a quest.
namespace GooglePlayGames.BasicApi.Quests
{
    public enum QuestAcceptStatus
    {
        Success,
        NotAuthorized
    }
}
