// Stand-in for UnityEngine.UI.ToggleGroup: of its toggles, one is on at a time.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> m_toggles = new List<Toggle>();

        /// <summary>Switches the group's other toggles off.</summary>
        public void NotifyToggleOn(Toggle p_toggle)
        {
            foreach (Toggle toggle in m_toggles.ToArray())
            {
                if (toggle != p_toggle)
                {
                    toggle.isOn = false;
                }
            }
        }
    }
}
