using System;
using System.Collections.Generic;
using UnityEngine;

namespace Branevia.HorizonChase.UINavigation.UIAction
{
    /// <summary>
    /// One row of a UINavControlGrid and the index selected in it. Null entries are gaps that keep
    /// the columns lined up; they and unavailable controls are never stepped onto.
    /// </summary>
    [Serializable]
    public class UINavControlRow
    {
        [SerializeField]
        private List<UINavControl> m_controls = new List<UINavControl>();

        private int m_currentIndex;

        public UINavControlRow()
        {
        }

        public UINavControlRow(List<UINavControl> p_controls)
        {
            if (p_controls != null)
            {
                m_controls.AddRange(p_controls);
            }
        }

        public List<UINavControl> Controls
        {
            get { return m_controls; }
        }

        public int Size
        {
            get { return m_controls.Count; }
        }

        public int CurrentIndex
        {
            get { return m_currentIndex; }
            set { m_currentIndex = value; }
        }

        public UINavControl CurrentControl
        {
            get { return m_currentIndex >= 0 && m_currentIndex < m_controls.Count ? m_controls[m_currentIndex] : null; }
        }

        public bool HasAvailableControls
        {
            get { return m_controls.Exists(IsAvailable); }
        }

        public void NavigateForwards()
        {
            Step(1);
        }

        public void NavigateBackwards()
        {
            Step(-1);
        }

        /// <summary>
        /// Selects the available control nearest to the index, the left one on a tie. With none
        /// available the index is only clamped to the row.
        /// </summary>
        public void SelectNearest(int p_index)
        {
            m_currentIndex = Mathf.Clamp(p_index, 0, Mathf.Max(0, m_controls.Count - 1));
            for (int distance = 0; distance < m_controls.Count; distance++)
            {
                if (IsAvailableAt(p_index - distance))
                {
                    m_currentIndex = p_index - distance;
                    return;
                }
                if (IsAvailableAt(p_index + distance))
                {
                    m_currentIndex = p_index + distance;
                    return;
                }
            }
        }

        /// <summary>
        /// Moves to the next available control that way, wrapping around the row; stays put when
        /// there is no other.
        /// </summary>
        private void Step(int p_step)
        {
            int count = m_controls.Count;
            for (int i = 1; i < count; i++)
            {
                int index = ((m_currentIndex + p_step * i) % count + count) % count;
                if (IsAvailable(m_controls[index]))
                {
                    m_currentIndex = index;
                    return;
                }
            }
        }

        private bool IsAvailableAt(int p_index)
        {
            return p_index >= 0 && p_index < m_controls.Count && IsAvailable(m_controls[p_index]);
        }

        private static bool IsAvailable(UINavControl p_control)
        {
            return p_control != null && p_control.IsAvailable;
        }
    }
}
