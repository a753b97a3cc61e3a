using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of a Facebook leaderboard: a user's picture, name and time.
/// </summary>
public class FacebookScoreComponent : MonoBehaviour
{
    [SerializeField]
    private Text m_name;
    [SerializeField]
    private Text m_time;
    [SerializeField]
    private RawImage m_picture;

    /// <summary>
    /// The time is in milliseconds, as the leaderboard keeps it.
    /// </summary>
    public void SetScore(string p_name, long p_milliseconds)
    {
        m_name.text = p_name;
        m_time.text = TimeSpan.FromMilliseconds(p_milliseconds).ToString(@"mm\:ss\.ff");
    }

    /// <summary>
    /// Called by the picture cache once the user's picture is there.
    /// </summary>
    public void SetPicture(Texture2D p_picture)
    {
        m_picture.texture = p_picture;
    }
}
