// Stand-in for UnityEngine.UI.Toggle: an on/off switch; the screen shows it with its state.
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour, IShownOnScreen
    {
        public bool isOn { get; set; }

        string IShownOnScreen.ScreenLine(string p_path)
        {
            return (isOn ? "[x] " : "[ ] ") + p_path;
        }
    }
}
