using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the clips of the Animation on the same object forward or backward, at normal or double
/// speed, and can deactivate the object once a clip has played.
/// </summary>
public class UIAnimationComponent : MonoBehaviour
{
    private Animation m_animation;
    private Coroutine m_deactivation;

    private Animation Anim
    {
        get
        {
            if (m_animation == null)
            {
                m_animation = GetComponent<Animation>();
            }
            return m_animation;
        }
    }

    public void PlayForward1x(string p_clipName)
    {
        Play(p_clipName, AnimationExtensionMethods.PlayDirection.Forward, 1f);
    }

    public void PlayBackward1x(string p_clipName)
    {
        Play(p_clipName, AnimationExtensionMethods.PlayDirection.Backward, 1f);
    }

    /// <summary>
    /// A deactivation still pending from an earlier call is cancelled, so the object stays active.
    /// </summary>
    public void PlayForward2xAndStopDeactivation(string p_clipName)
    {
        StopDeactivation();
        Play(p_clipName, AnimationExtensionMethods.PlayDirection.Forward, 2f);
    }

    /// <summary>
    /// The object is deactivated once the clip has played back to its start.
    /// </summary>
    public void PlayBackward2xAndDeactivate(string p_clipName)
    {
        StopDeactivation();
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            return;
        }
        m_deactivation = StartCoroutine(PlayAndDeactivateCR(p_clipName));
    }

    private void Play(string p_clipName, AnimationExtensionMethods.PlayDirection p_direction, float p_speed)
    {
        Anim.RewindAndPlay(p_clipName, p_direction, p_speed);
    }

    private void StopDeactivation()
    {
        if (m_deactivation != null)
        {
            StopCoroutine(m_deactivation);
            m_deactivation = null;
        }
    }

    private IEnumerator PlayAndDeactivateCR(string p_clipName)
    {
        yield return Anim.RewindAndWaitPlayCR(p_clipName, AnimationExtensionMethods.PlayDirection.Backward, 2f);
        m_deactivation = null;
        gameObject.SetActive(false);
    }
}
