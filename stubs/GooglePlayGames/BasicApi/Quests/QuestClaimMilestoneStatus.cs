// Stand-in for GooglePlayGames.BasicApi.Quests.QuestClaimMilestoneStatus: the answer to claiming a milestone.
namespace GooglePlayGames.BasicApi.Quests
{
    public enum QuestClaimMilestoneStatus
    {
        Success,
        NotAuthorized
    }
}
