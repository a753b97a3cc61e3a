using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Fetches each user's Facebook picture once and keeps it by user id for the whole session.
/// </summary>
public class FacebookPictureCache
{
    private Dictionary<string, Texture2D> m_pictures = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Users whose picture has been asked for and not received yet, with the components waiting
    /// for it.
    /// </summary>
    private Dictionary<string, List<FacebookScoreComponent>> m_pending = new Dictionary<string, List<FacebookScoreComponent>>();

    /// <summary>
    /// Fetches the user's picture into the cache unless it is there or on its way.
    /// </summary>
    public void RetrieveUserPicture(string p_userId)
    {
        RetrieveUserPicture(p_userId, null);
    }

    /// <summary>
    /// Hands the user's picture to the component: at once when cached, else when it arrives. A
    /// failed fetch is not cached, so the next call asks again.
    /// </summary>
    public void RetrieveUserPicture(string p_userId, FacebookScoreComponent p_component)
    {
        // The player's id is unknown until the friend list has arrived.
        if (string.IsNullOrEmpty(p_userId))
            return;

        Texture2D picture;
        if (m_pictures.TryGetValue(p_userId, out picture))
        {
            if (p_component != null)
                p_component.SetPicture(picture);
            return;
        }

        List<FacebookScoreComponent> waiting;
        bool requested = m_pending.TryGetValue(p_userId, out waiting);
        if (!requested)
        {
            waiting = new List<FacebookScoreComponent>();
            m_pending[p_userId] = waiting;
        }
        if (p_component != null)
            waiting.Add(p_component);

        // The request goes out after the component is listed, as the answer may come back at once.
        if (!requested)
        {
            FB.API("/" + p_userId + "/picture?type=square", HttpMethod.GET, p_result => OnPictureReceived(p_userId, p_result));
        }
    }

    private void OnPictureReceived(string p_userId, IGraphResult p_result)
    {
        List<FacebookScoreComponent> waiting = m_pending[p_userId];
        m_pending.Remove(p_userId);

        if (!string.IsNullOrEmpty(p_result.Error) || p_result.Texture == null)
        {
            Debug.LogWarning("Could not fetch the Facebook picture of " + p_userId + ": " + p_result.Error);
            return;
        }

        m_pictures[p_userId] = p_result.Texture;
        foreach (FacebookScoreComponent component in waiting)
        {
            // A row destroyed while the picture was on its way is skipped.
            if (component != null)
                component.SetPicture(p_result.Texture);
        }
    }
}
