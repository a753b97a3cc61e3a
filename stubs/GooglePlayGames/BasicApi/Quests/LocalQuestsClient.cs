// Part of the Play Games stand-in: the quests screen is closed by the player; accepted quests and claimed milestones are recorded in play_services.json.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.Quests
{
    internal sealed class LocalQuestsClient : IQuestsClient
    {
        public void ShowAllQuestsUI(Action<QuestUiResult, IQuest, IQuestMilestone> p_callback)
        {
            SocialRecord.ShowScreen(PlayGamesPlatform.LOG_PREFIX, "quests");
            // No screen appears here: the answer comes at once, as if the player closed it, where
            // the real client waits on the native quests screen.
            p_callback?.Invoke(LocalUser.Player.authenticated ? QuestUiResult.UserCanceled : QuestUiResult.NotAuthorized, null, null);
        }

        public void Accept(IQuest p_quest, Action<QuestAcceptStatus, IQuest> p_callback)
        {
            bool done = SocialRecord.Record(PlayGamesPlatform.LOG_PREFIX, p_quest?.Id, "quest " + p_quest?.Id + " accepted", p_record => p_record.Quests.Add(p_quest.Id));
            p_callback?.Invoke(done ? QuestAcceptStatus.Success : QuestAcceptStatus.NotAuthorized, p_quest);
        }

        public void ClaimMilestone(IQuestMilestone p_milestone, Action<QuestClaimMilestoneStatus, IQuest, IQuestMilestone> p_callback)
        {
            bool done = SocialRecord.Record(PlayGamesPlatform.LOG_PREFIX, p_milestone?.Id, "milestone " + p_milestone?.Id + " claimed", p_record => p_record.Quests.Add(p_milestone.Id));
            p_callback?.Invoke(done ? QuestClaimMilestoneStatus.Success : QuestClaimMilestoneStatus.NotAuthorized, null, p_milestone);
        }
    }
}
