using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Facebook part of a race panel: the player's own row and the friends' times while logged in,
/// the connect button otherwise.
/// </summary>
[Serializable]
public class FacebookInformation
{
    public GameObject Leaderboard;
    public GameObject ConnectButton;
    public Text PlayerName;
    public FacebookScoreComponent PlayerScore;

    /// <summary>
    /// The hidden row that is copied beside it for each friend's time.
    /// </summary>
    public FacebookScoreComponent FriendScore;
}
