// Stand-in for GooglePlayGames.BasicApi.Quests.IQuestMilestone: a quest's milestone and the reward data it gives when claimed.
namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuestMilestone
    {
        string Id { get; }

        byte[] CompletionRewardData { get; }
    }
}
