// Stand-in for GooglePlayGames.BasicApi.Quests.IQuest: a quest, by id.
namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuest
    {
        string Id { get; }
    }
}
