using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Snaps the content of the ScrollRect on the same object to one of its targets: the content's
/// position becomes the target's Position. Listeners hear the old and new target on each change.
/// </summary>
public class ScrollRectSnap : MonoBehaviour
{
    [Serializable]
    public class SnapTarget
    {
        public Transform Content;
        public string Name;
        /// <summary>
        /// Content position at which this target is centred.
        /// </summary>
        public Vector3 Position;
    }

    [Serializable]
    public class SnapTargetChangeEvent : UnityEvent<SnapTarget, SnapTarget>
    {
    }

    public List<SnapTarget> SnapTargets = new List<SnapTarget>();

    public SnapTargetChangeEvent OnSnapTargetChange = new SnapTargetChangeEvent();

    /// <summary>
    /// Content units moved per second while snapping.
    /// </summary>
    [SerializeField]
    private float m_snapSpeed = 4000f;

    private ScrollRect m_scrollRect;
    private int m_currentIndex = -1;
    private bool m_isSnapping;

    private ScrollRect Scroll
    {
        get
        {
            if (m_scrollRect == null)
            {
                m_scrollRect = GetComponent<ScrollRect>();
            }
            return m_scrollRect;
        }
    }

    /// <summary>
    /// -1 before the first snap.
    /// </summary>
    public int GetCurrentSnapTargetIndex()
    {
        return m_currentIndex;
    }

    /// <summary>
    /// -1 when no target has this name.
    /// </summary>
    public int GetSnapTargetIndex(string p_name)
    {
        return SnapTargets.FindIndex(target => target.Name == p_name);
    }

    public void AddSnapTarget(SnapTarget p_target)
    {
        SnapTargets.Add(p_target);
    }

    /// <summary>
    /// Orders the targets as their contents lie from left to right (top to bottom): the content
    /// moves the opposite way, so by decreasing position.
    /// </summary>
    public void SortSnapTargets()
    {
        SnapTargets.Sort((a, b) => a.Position.x != b.Position.x ? b.Position.x.CompareTo(a.Position.x) : a.Position.y.CompareTo(b.Position.y));
    }

    /// <summary>
    /// Switches the player's scrolling on or off; snapping from code goes on either way.
    /// </summary>
    public void Enable(bool p_enable)
    {
        if (Scroll != null)
        {
            Scroll.enabled = p_enable;
        }
    }

    /// <summary>
    /// Moves the content to the target over the next frames.
    /// </summary>
    public void SnapTo(int p_index)
    {
        if (SetCurrent(p_index))
        {
            m_isSnapping = true;
        }
    }

    /// <summary>
    /// Starts a snap to the next target; false when scrolling is off or there is none.
    /// </summary>
    public bool SnapRightCheck()
    {
        return SnapByCheck(1);
    }

    /// <summary>
    /// Starts a snap to the previous target; false when scrolling is off or there is none.
    /// </summary>
    public bool SnapLeftCheck()
    {
        return SnapByCheck(-1);
    }

    private bool SnapByCheck(int p_step)
    {
        int index = m_currentIndex + p_step;
        if ((Scroll != null && !Scroll.enabled) || index < 0 || index >= SnapTargets.Count)
        {
            return false;
        }
        SnapTo(index);
        return true;
    }

    public void InstantSnapTo(int p_index)
    {
        if (SetCurrent(p_index))
        {
            m_isSnapping = false;
            SetContentPosition(GetTargetPosition());
        }
    }

    /// <summary>
    /// An unknown name snaps to the first target.
    /// </summary>
    public void InstantSnapTo(string p_name)
    {
        int index = GetSnapTargetIndex(p_name);
        if (index < 0)
        {
            Debug.LogWarning("[ScrollRectSnap] No snap target named '" + p_name + "'.");
            index = 0;
        }
        InstantSnapTo(index);
    }

    /// <summary>
    /// False for an index out of range; the change is announced only when the target changes.
    /// </summary>
    private bool SetCurrent(int p_index)
    {
        if (p_index < 0 || p_index >= SnapTargets.Count)
        {
            Debug.LogWarning("[ScrollRectSnap] Snap target index " + p_index + " out of range.");
            return false;
        }

        if (p_index != m_currentIndex)
        {
            SnapTarget oldTarget = m_currentIndex >= 0 && m_currentIndex < SnapTargets.Count ? SnapTargets[m_currentIndex] : null;
            m_currentIndex = p_index;
            OnSnapTargetChange.Invoke(oldTarget, SnapTargets[p_index]);
        }
        return true;
    }

    private void Update()
    {
        if (m_currentIndex < 0 || m_currentIndex >= SnapTargets.Count || Scroll == null || Scroll.content == null)
        {
            return;
        }

        Vector2 position = Scroll.content.anchoredPosition;
        if (!m_isSnapping && Distance(position, GetTargetPosition()) > 0f)
        {
            // The player moved the content: the nearest target becomes the current one.
            SetCurrent(GetNearestIndex(position));
            m_isSnapping = true;
        }

        if (m_isSnapping)
        {
            Vector2 target = GetTargetPosition();
            float distance = Distance(position, target);
            float step = m_snapSpeed * Time.deltaTime;
            if (distance <= step)
            {
                SetContentPosition(target);
                m_isSnapping = false;
            }
            else
            {
                float share = step / distance;
                SetContentPosition(new Vector2(position.x + (target.x - position.x) * share, position.y + (target.y - position.y) * share));
            }
        }
    }

    private int GetNearestIndex(Vector2 p_position)
    {
        int nearest = m_currentIndex;
        float nearestDistance = float.MaxValue;
        for (int i = 0; i < SnapTargets.Count; i++)
        {
            Vector3 targetPosition = SnapTargets[i].Position;
            float distance = Distance(p_position, new Vector2(targetPosition.x, targetPosition.y));
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = i;
            }
        }
        return nearest;
    }

    private static float Distance(Vector2 p_a, Vector2 p_b)
    {
        float x = p_a.x - p_b.x;
        float y = p_a.y - p_b.y;
        return (float)System.Math.Sqrt(x * x + y * y);
    }

    private Vector2 GetTargetPosition()
    {
        Vector3 position = SnapTargets[m_currentIndex].Position;
        return new Vector2(position.x, position.y);
    }

    private void SetContentPosition(Vector2 p_position)
    {
        if (Scroll != null && Scroll.content != null)
        {
            Scroll.content.anchoredPosition = p_position;
        }
    }
}
