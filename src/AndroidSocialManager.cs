/*
 * Connects the shared social-manager flow to Google Play Games. Before authentication it
 * configures and activates the platform once, with saved games enabled. Scores go to a fixed
 * leaderboard, and events are incremented by a step count. The quests UI lets the player accept
 * quests or claim milestones. A successful claim turns the milestone's reward bytes into JSON and
 * adds its coins to the user's tokens.
 */
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Quests;
using UnityEngine;

public class AndroidSocialManager : SocialManager
{
    /// <summary>
    /// Guards PreAuthInit so InitializeInstance and Activate run only on this instance's first
    /// call.
    /// </summary>
    private bool m_activated = false;

    /// <summary>
    /// Holds the most recently parsed milestone reward and is overwritten on every successful
    /// claim.
    /// </summary>
    private QuestRewardJSON m_questReward;

    protected override string LeaderboardID {
        get {
            return "YOUR_LEADERBOARD_ID";
        }
    }

    protected override void PreAuthInit() {
        base.PreAuthInit();

        if (!m_activated) {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();

            m_activated = true;
        }
    }

    protected override void DoReportScore(int p_score) {
        PlayGamesPlatform.Instance.ReportScore(p_score, LeaderboardID, (bool success) => { });
    }

    protected override void DoReportEvent(string p_eventID, uint p_steps) {
        PlayGamesPlatform.Instance.Events.IncrementEvent(p_eventID, p_steps);
    }

    protected override void DoShowQuestsUI() {
        // Only acceptance and milestone claiming trigger further calls, and the accept callback
        // ignores its result.
        PlayGamesPlatform.Instance.Quests.ShowAllQuestsUI((QuestUiResult p_uiResult, IQuest p_quest, IQuestMilestone p_questMilestone) => {
            switch (p_uiResult) {    
                case QuestUiResult.UserRequestsQuestAcceptance:
                        PlayGamesPlatform.Instance.Quests.Accept(p_quest, (QuestAcceptStatus p_questAccept,IQuest p_Iquest) => { });
                    break;
                case QuestUiResult.UserRequestsMilestoneClaiming:
                        PlayGamesPlatform.Instance.Quests.ClaimMilestone(p_questMilestone, (QuestClaimMilestoneStatus p_claimStatus, IQuest p_Iquest, IQuestMilestone p_IquestMilestone) => {
                            if(p_claimStatus == QuestClaimMilestoneStatus.Success) {                               
                                // The reward bytes are decoded with the platform default encoding,
                                // then parsed by JsonUtility, so they must be JSON matching
                                // QuestRewardJSON's fields.
                                byte[] rewardbyte = p_questMilestone.CompletionRewardData;
                                string completionReward = System.Text.Encoding.Default.GetString(rewardbyte);
                                m_questReward = JsonUtility.FromJson<QuestRewardJSON>(completionReward);                               
                                UserProfilePersistence.Instance.IncreaseNumberOfTokens(m_questReward.coins);
                            }
                        });
                    break;
                case QuestUiResult.UserCanceled:
                    break;
            }
        });
    }
}
