using UnityEngine;

/// <summary>
/// One row of a Facebook leaderboard: a user's picture beside a time.
/// </summary>
public class FacebookScoreComponent : MonoBehaviour
{
    private Texture2D m_picture;

    /// <summary>
    /// Called by the picture cache once the user's picture is there.
    /// </summary>
    public void SetPicture(Texture2D p_picture)
    {
        m_picture = p_picture;
    }
}
