/*
 * Queues social-platform requests (score reports, achievement unlocks, and the leaderboard,
 * achievement and quest screens) while the local user is signed out, stores that queue as JSON in
 * PlayerPrefs, and replays it once sign-in succeeds. Each public report or show method either acts
 * at once through UnityEngine.Social or adds a Message and calls Authenticate. Authenticate saves
 * the queue, runs PreAuthInit and hands ProcessAuthentication to the platform.
 * ProcessAuthentication reloads the queue, replays or prunes it depending on the result, then
 * fires and clears the pending callbacks. Subclasses supply LeaderboardID and may override the Do*
 * hooks, PreAuthInit and Authenticate.
 */
using System.Collections.Generic;

public abstract class SocialManager
{

    /// <summary>
    /// A queued request kept as public fields so LitJson can write it to and read it from
    /// PlayerPrefs; Type decides which of Score, Increment or AchievementId is used.
    /// </summary>
    private class Message
    {
        public enum EType
        {
            ReportScore,
            ShowLeaderboard,
            ReportAchievement,
            ShowAchievements,
            ReportEvent,
            ShowQuests
        }

        public EType Type;
        public int Score;
        public uint Increment;
        /// <summary>
        /// Holds an achievement id, or an event id when built by the three-argument constructor.
        /// </summary>
        public string AchievementId;

        /// <summary>
        /// Parameterless form lets the JSON mapper create instances when LoadMessages rebuilds the
        /// list.
        /// </summary>
        public Message() { }

        public Message(EType p_type)
        {
            this.Type = p_type;
            this.AchievementId = string.Empty;
        }

        public Message(EType p_type, int p_score)
        {
            this.Type = p_type;
            this.Score = p_score;
            this.AchievementId = string.Empty;
        }

        public Message(EType p_type, string p_achievementId)
        {
            this.Type = p_type;
            this.AchievementId = p_achievementId;
        }

        public Message(EType p_type, string p_eventId, uint p_increment)
        {
            this.Type = p_type;
            this.Increment = p_increment;
            this.AchievementId = p_eventId;
        }
    }

    /// <summary>
    /// In-memory queue, replaced by a fresh list on every LoadMessages and written back by
    /// SaveMessages.
    /// </summary>
    private List<Message> m_messages;

    protected SocialManager()
    {
        // Restores requests left from an earlier run so they are replayed after the next
        // successful sign-in.
        LoadMessages();
    }

    #region Authentication

    /// <summary>
    /// Callbacks pile up here across repeated Authenticate calls until a result arrives; then all
    /// fire once and the list is cleared.
    /// </summary>
    private event System.Action<bool> m_onAuthentication;

    public bool IsAuthenticated
    {
        get
        {
            return UnityEngine.Social.localUser.authenticated;
        }
    }

    /// <summary>
    /// If already signed in, pending callbacks and the new one fire with true.
    /// </summary>
    public virtual void Authenticate(System.Action<bool> p_onAuthenticationCallback = null)
    {
        // Subscribing before the check means a caller arriving mid-sign-in still hears the result;
        // combining a null callback adds nothing.
        m_onAuthentication += p_onAuthenticationCallback;
        if (IsAuthenticated)
        {
            m_onAuthentication.SafeCall(true);
            m_onAuthentication = null;
            return;
        }

        // Saved before handing off because ProcessAuthentication starts by reloading the queue
        // from PlayerPrefs.
        SaveMessages();
        PreAuthInit();
        // Returns at once; ProcessAuthentication runs later with the platform's result.
        UnityEngine.Social.localUser.Authenticate(ProcessAuthentication);
    }

    /// <summary>
    /// Hook for subclasses to set up the platform before sign-in; the base does nothing.
    /// </summary>
    protected virtual void PreAuthInit()
    {
    }

    #endregion

    #region Leaderboard

    protected abstract string LeaderboardID
    {
        get;
    }

    /// <summary>
    /// Queues and starts sign-in only while signed out and the profile still allows social login;
    /// if the user declined, the score goes straight to DoReportScore.
    /// </summary>
    public void ReportScore(int p_score)
    {
        if (!IsAuthenticated && UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin)
        {
            m_messages.Add(new Message(Message.EType.ReportScore, p_score));
            if (UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin)
            {
                Authenticate();
            }
            return;
        }

        DoReportScore(p_score);
    }

    protected virtual void DoReportScore(int p_score)
    {
        UnityEngine.Social.ReportScore(p_score, LeaderboardID,
                (bool success) =>
                {
                });
    }

    #endregion

    #region Achievements

    /// <summary>
    /// Same gating as ReportScore; when reported directly, 100 percent progress marks the
    /// achievement complete.
    /// </summary>
    public void ReportAchievement(string p_achievementId)
    {
        if (!IsAuthenticated && UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin)
        {
            m_messages.Add(new Message(Message.EType.ReportAchievement, p_achievementId));
            if (UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin)
            {
                Authenticate();
            }
            return;
        }

        UnityEngine.Debug.Log("[SocialManager] Reporting achievement " + p_achievementId);
        UnityEngine.Social.ReportProgress(p_achievementId, 100.0, (bool result) =>
        {
            UnityEngine.Debug.LogFormat("[SocialManager] Posting achievement ({0}) progress: {1}", p_achievementId, result ? "SUCCESS" : "FAILURE");
        });
    }

    /// <summary>
    /// AchievementType.None means the cup has no such achievement: it is logged and nothing is
    /// reported.
    /// </summary>
    public void ReportCupCompletedAchievement(string p_cupId)
    {
        var achievement = AchievementDataHolder.GetCupCompletedAchievement(p_cupId);
        if (achievement == AchievementDataHolder.AchievementType.None)
        {
            UnityEngine.Debug.Log("[SocialManager] Error: cannot find cup completed achievement for " + p_cupId);
            return;
        }

        ReportAchievement(AchievementDataHolder.GetAchievementId(achievement));
    }

    public void ReportCup100Achievement(string p_cupId)
    {
        var achievement = AchievementDataHolder.GetCup100Achievement(p_cupId);
        if (achievement == AchievementDataHolder.AchievementType.None)
        {
            UnityEngine.Debug.Log("[SocialManager] Error: cannot find cup 100% achievement for " + p_cupId);
            return;
        }

        ReportAchievement(AchievementDataHolder.GetAchievementId(achievement));
    }

    public void ReportOstUnlockedAchievement()
    {
        ReportAchievement(AchievementDataHolder.GetAchievementId(AchievementDataHolder.AchievementType.OSTUnlocked));
    }

    public void ReportExplorerUnlockedAchievement()
    {
        ReportAchievement(AchievementDataHolder.GetAchievementId(AchievementDataHolder.AchievementType.ExplorerUnlocked));
    }

    public void ReportRetroUnlockedAchievement()
    {
        ReportAchievement(AchievementDataHolder.GetAchievementId(AchievementDataHolder.AchievementType.RetroUnlocked));
    }
    #endregion

    /// <summary>
    /// Unlike the report methods, this queues and signs in whenever signed out, whatever
    /// ShouldDoSocialLogin says.
    /// </summary>
    public void ShowLeaderboardUI()
    {
        if (!IsAuthenticated)
        {
            m_messages.Add(new Message(Message.EType.ShowLeaderboard));
            Authenticate();
            return;
        }

        UnityEngine.Social.ShowLeaderboardUI();
    }

    public void ShowAchievementsUI()
    {
        if (!IsAuthenticated)
        {
            m_messages.Add(new Message(Message.EType.ShowAchievements));
            Authenticate();
            return;
        }

        UnityEngine.Social.ShowAchievementsUI();
    }

    #region Events/Quests

    /// <summary>
    /// Events are never queued: while signed out, or with a null or empty id, the call does
    /// nothing.
    /// </summary>
    public void ReportEvent(string p_eventID, uint p_steps = 1)
    {
        if (IsAuthenticated && !string.IsNullOrEmpty(p_eventID))
        {
            UnityEngine.Debug.LogFormat("[SocialManager] Reporting the event {0} with {1} increment.", p_eventID, p_steps);
            DoReportEvent(p_eventID, p_steps);
        }
    }

    protected virtual void DoReportEvent(string p_eventID, uint p_steps)
    {
    }

    /// <summary>
    /// Gated like ReportScore, so with social login declined it calls DoShowQuestsUI even while
    /// signed out.
    /// </summary>
    public void ShowQuestsUI()
    {
        if (!IsAuthenticated && UserProfilePersistence.Instance.UserProfile.ShouldDoSocialLogin)
        {
            m_messages.Add(new Message(Message.EType.ShowQuests));
            Authenticate();
            return;
        }

        DoShowQuestsUI();
    }

    protected virtual void DoShowQuestsUI()
    {
    }

    #endregion

    /// <summary>
    /// Reloading first picks up the copy saved in Authenticate.
    /// </summary>
    private void ProcessAuthentication(bool p_success)
    {
        LoadMessages();
        if (p_success)
        {
            UnityEngine.Debug.Log("[SocialManager] User successfully authenticated.");
            // On success the login preference is switched back on in the profile and mirrored in
            // the DoSocialAuth PlayerPrefs key.
            UserProfilePersistence.Instance.SetShouldDoSocialLogin(true);
            UnityEngine.PlayerPrefs.SetInt("DoSocialAuth", 1);
            UserProfilePersistence.Instance.Load();
            if (UserProfilePersistence.Instance.UserProfile != null)
            {
                // Posts the current token count as the leaderboard score before replaying the
                // queue.
                ReportScore(UserProfilePersistence.Instance.UserProfile.NumberOfTokens);
            }
            // Runs while signed in, so each replayed call takes its direct path instead of queuing
            // again.
            HandleMessages();
        }
        else
        {
            UnityEngine.Debug.Log("[SocialManager] Failed to authenticate user.");
            UserProfilePersistence.Instance.SetShouldDoSocialLogin(false);
            UnityEngine.PlayerPrefs.SetInt("DoSocialAuth", 0);
            // On failure the show-screen requests are discarded, while score and achievement
            // reports stay saved for the next successful sign-in.
            m_messages.RemoveAll((m) => m.Type == Message.EType.ShowAchievements);
            m_messages.RemoveAll((m) => m.Type == Message.EType.ShowLeaderboard);
            m_messages.RemoveAll((m) => m.Type == Message.EType.ShowQuests);
            SaveMessages();
        }

        // Fires after the queue is handled, so callbacks see the state after sign-in.
        m_onAuthentication.SafeCall(p_success);
        m_onAuthentication = null;
    }

    private void HandleMessages()
    {
        // At most one leaderboard or quests screen opens per replay, and the first in queue order
        // wins; ShowAchievements neither checks nor sets this flag.
        bool hasShownNativeUI = false;

        for (int i = 0; i < m_messages.Count; ++i)
        {
            Message message = m_messages[i];
            switch (message.Type)
            {
                case Message.EType.ReportScore:
                    ReportScore(message.Score);
                    break;

                case Message.EType.ShowLeaderboard:
                    // If we've already handled a show UI message, then skip this one
                    if (hasShownNativeUI)
                        break;

                    hasShownNativeUI = true;
                    ShowLeaderboardUI();
                break;

                case Message.EType.ReportAchievement:
                    ReportAchievement(message.AchievementId);
                break;

                case Message.EType.ShowAchievements:
                    ShowAchievementsUI();
                break;

                case Message.EType.ReportEvent:
                    ReportEvent(message.AchievementId, message.Increment);
                break;

                case Message.EType.ShowQuests:
                    // If we've already handled a show UI message, then skip this one
                    if (hasShownNativeUI)
                        break;

                    hasShownNativeUI = true;
                    ShowQuestsUI();
                break;
            }
        }
        // Once every message has been dispatched, the queue is emptied and the empty list is
        // saved.
        m_messages.Clear();
        SaveMessages();
    }

    private void SaveMessages()
    {
        string messagesJson = LitJson.JsonMapper.ToJson(m_messages);
        UnityEngine.PlayerPrefs.SetString("SocialMessageQueue", messagesJson);
    }
    private void LoadMessages()
    {
        // The default "[]" gives an empty list when nothing has been stored.
        string messagesJson = UnityEngine.PlayerPrefs.GetString("SocialMessageQueue", "[]");
        m_messages = LitJson.JsonMapper.ToObject<List<Message>>(messagesJson);
        foreach (var message in m_messages)
        {
            UnityEngine.Debug.Log(message.Type);
        }
    }

    private static SocialManager m_instance;
    /// <summary>
    /// Built lazily through SocialManagerFactory on first access.
    /// </summary>
    public static SocialManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = SocialManagerFactory.GetSocialManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Drops the shared instance; the next Instance access builds a new one, whose constructor
    /// reloads the queue.
    /// </summary>
    public static void Cleanup()
    {
        m_instance = null;
    }
}
