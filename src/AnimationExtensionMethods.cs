/*
 * Restarts a legacy Animation clip from its start or its end and plays it forward or backward. The
 * coroutine variant calls the immediate method, then polls IsPlaying once per frame until the clip
 * stops.
 */
using System.Collections;
using UnityEngine;

public static class AnimationExtensionMethods
{
    public enum PlayDirection
    {
        Forward,
        Backward
    }

    public static void RewindAndPlay(this Animation p_animation, string p_animationName, PlayDirection p_direction = PlayDirection.Forward, float p_speed = 1f)
    {
        if (p_animation == null)
            return;

        AnimationState animState = p_animation[p_animationName];

        // An unknown clip name gives a null state, and then nothing plays.
        if (animState != null)
        {
            switch (p_direction)
            {
                // Backward runs at negative speed from normalizedTime 1; for example, speed 2
                // becomes -2 and starts at the clip's end.
                case PlayDirection.Backward:
                    animState.speed = -p_speed;
                    animState.normalizedTime = 1f;
                    break;
                case PlayDirection.Forward:
                default:
                    animState.speed = p_speed;
                    animState.normalizedTime = 0f;
                    break;
            }
            p_animation.Play(p_animationName);
        }
    }

    public static IEnumerator RewindAndWaitPlayCR(this Animation p_animation, string p_animationName, PlayDirection p_direction = PlayDirection.Forward, float p_speed = 1f)
    {
        if (p_animation != null)
        {
            RewindAndPlay(p_animation, p_animationName, p_direction, p_speed);

            while (p_animation.IsPlaying(p_animationName))
            {
                yield return null;
            }
        }
    }
}
