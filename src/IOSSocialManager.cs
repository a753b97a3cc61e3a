/*
 * Gives the shared social-manager flow a fixed leaderboard ID and overrides nothing else.
 */
using UnityEngine;

public class IOSSocialManager : SocialManager
{
    protected override string LeaderboardID
    {
        get
        {
            return "top_scores";
        }
    }
}
