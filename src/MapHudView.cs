/*
 * Forwards map HUD button presses to the SocialManager singleton's leaderboard, achievements and
 * quests screens.
 */
using UnityEngine;

public class MapHudView : MonoBehaviour
{
    public void ShowLeaderboards()
    {
        SocialManager.Instance.ShowLeaderboardUI();
    }

    public void ShowAchievements()
    {
        SocialManager.Instance.ShowAchievementsUI();
    }

    public void ShowQuests()
    {
        SocialManager.Instance.ShowQuestsUI();
    }
}
