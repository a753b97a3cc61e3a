// Stand-in for GooglePlayGames.BasicApi.Quests.IQuestsClient: the quests screen, accepting quests and claiming milestones.
using System;

namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuestsClient
    {
        void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> p_callback);

        void Accept(IQuest p_quest, Action<QuestAcceptStatus, IQuest> p_callback);

        void ClaimMilestone(IQuestMilestone p_milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> p_callback);
    }
}
