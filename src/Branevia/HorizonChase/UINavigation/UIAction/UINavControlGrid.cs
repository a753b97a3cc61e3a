using System;
using System.Collections.Generic;
using UnityEngine;

namespace Branevia.HorizonChase.UINavigation.UIAction
{
    /// <summary>
    /// The controls of a context in rows, with one selected. Left and right move along the row,
    /// up and down between rows, both wrapping around; gaps and unavailable controls are skipped.
    /// </summary>
    [Serializable]
    public class UINavControlGrid
    {
        [SerializeField]
        protected List<UINavControlRow> m_rows = new List<UINavControlRow>();

        protected int m_currentRow;

        private Action<UINavControl> m_onControlActivation;
        private Action<UINavControl> m_onControlDeactivation;

        public UINavControlRow CurrentRow
        {
            get { return m_currentRow >= 0 && m_currentRow < m_rows.Count ? m_rows[m_currentRow] : null; }
        }

        /// <summary>
        /// A selection that has become unavailable since (its object hidden) gives way to the first
        /// available control when it is next used.
        /// </summary>
        public UINavControl ActiveControl
        {
            get
            {
                Initialize();
                return Current;
            }
        }

        /// <summary>
        /// The selection as it stands, available or not.
        /// </summary>
        private UINavControl Current
        {
            get { return CurrentRow != null ? CurrentRow.CurrentControl : null; }
        }

        /// <summary>
        /// Keeps the selected control while it is available, else selects the first available one;
        /// listeners hear of the change, as when the selection moves.
        /// </summary>
        public void Initialize()
        {
            if (Current != null && Current.IsAvailable)
            {
                return;
            }

            UINavControl oldControl = Current;
            for (int i = 0; i < m_rows.Count; i++)
            {
                if (m_rows[i].HasAvailableControls)
                {
                    m_currentRow = i;
                    m_rows[i].SelectNearest(0);
                    CheckControlChange(oldControl);
                    return;
                }
            }
        }

        /// <summary>
        /// Listeners hear of the old selection losing focus, as when it moves.
        /// </summary>
        public void ClearGrid()
        {
            UINavControl oldControl = Current;
            m_rows.Clear();
            m_currentRow = 0;
            CheckControlChange(oldControl);
        }

        /// <summary>
        /// Shorter rows are padded with gaps to the widest one, so every column index is valid in
        /// every row. Selects the first available control if none is selected yet.
        /// </summary>
        public void AddRow(List<UINavControl> p_controls)
        {
            UINavControl oldControl = Current;
            m_rows.Add(new UINavControlRow(p_controls));

            int width = 0;
            for (int i = 0; i < m_rows.Count; i++)
            {
                width = Mathf.Max(width, m_rows[i].Size);
            }
            for (int i = 0; i < m_rows.Count; i++)
            {
                while (m_rows[i].Size < width)
                {
                    m_rows[i].Controls.Add(null);
                }
            }

            Initialize();
            CheckControlChange(oldControl);
        }

        /// <summary>
        /// Every control of the grid once, in row order.
        /// </summary>
        public List<UINavControl> GetAllControls()
        {
            List<UINavControl> controls = new List<UINavControl>();
            for (int i = 0; i < m_rows.Count; i++)
            {
                foreach (UINavControl control in m_rows[i].Controls)
                {
                    if (control != null && !controls.Contains(control))
                    {
                        controls.Add(control);
                    }
                }
            }
            return controls;
        }

        /// <summary>
        /// A control that is not in the grid is ignored.
        /// </summary>
        public void SetActiveControl(UINavControl p_control)
        {
            if (p_control == null)
            {
                return;
            }

            for (int i = 0; i < m_rows.Count; i++)
            {
                int index = m_rows[i].Controls.IndexOf(p_control);
                if (index >= 0)
                {
                    UINavControl oldControl = Current;
                    m_currentRow = i;
                    m_rows[i].CurrentIndex = index;
                    CheckControlChange(oldControl);
                    return;
                }
            }
        }

        /// <summary>
        /// p_invertWrapOrder swaps the way along the row, for rows listed right to left.
        /// </summary>
        public virtual UINavControl PreviousControl(bool p_invertWrapOrder = false)
        {
            return MoveInRow(!p_invertWrapOrder);
        }

        public virtual UINavControl NextControl(bool p_invertWrapOrder = false)
        {
            return MoveInRow(p_invertWrapOrder);
        }

        public virtual UINavControl PreviousRow()
        {
            return MoveRow(-1);
        }

        public virtual UINavControl NextRow()
        {
            return MoveRow(1);
        }

        public void AddControlActivationListener(Action<UINavControl> p_listener)
        {
            m_onControlActivation += p_listener;
        }

        public void RemoveControlActivationListener(Action<UINavControl> p_listener)
        {
            m_onControlActivation -= p_listener;
        }

        public void AddControlDeactivationListener(Action<UINavControl> p_listener)
        {
            m_onControlDeactivation += p_listener;
        }

        public void RemoveControlDeactivationListener(Action<UINavControl> p_listener)
        {
            m_onControlDeactivation -= p_listener;
        }

        /// <summary>
        /// Selects the available control nearest to the column in the current row.
        /// </summary>
        protected void SetRowIndex(int p_index)
        {
            if (CurrentRow != null)
            {
                CurrentRow.SelectNearest(p_index);
            }
        }

        /// <summary>
        /// Tells the listeners when the selection is no longer p_oldControl: the old one first.
        /// </summary>
        protected void CheckControlChange(UINavControl p_oldControl)
        {
            UINavControl newControl = Current;
            if (newControl == p_oldControl)
            {
                return;
            }

            if (p_oldControl != null)
            {
                m_onControlDeactivation.SafeCall(p_oldControl);
            }
            if (newControl != null)
            {
                m_onControlActivation.SafeCall(newControl);
            }
        }

        private UINavControl MoveInRow(bool p_backwards)
        {
            if (CurrentRow == null)
            {
                return null;
            }

            UINavControl oldControl = Current;
            if (p_backwards)
            {
                CurrentRow.NavigateBackwards();
            }
            else
            {
                CurrentRow.NavigateForwards();
            }

            CheckControlChange(oldControl);
            return ActiveControl;
        }

        /// <summary>
        /// Goes to the next row that way with an available control, wrapping around, and keeps the
        /// column as near as that row allows.
        /// </summary>
        private UINavControl MoveRow(int p_step)
        {
            if (CurrentRow == null)
            {
                return null;
            }

            UINavControl oldControl = Current;
            int column = CurrentRow.CurrentIndex;
            int count = m_rows.Count;
            for (int i = 1; i < count; i++)
            {
                int row = ((m_currentRow + p_step * i) % count + count) % count;
                if (m_rows[row].HasAvailableControls)
                {
                    m_currentRow = row;
                    SetRowIndex(column);
                    break;
                }
            }

            CheckControlChange(oldControl);
            return ActiveControl;
        }
    }
}
