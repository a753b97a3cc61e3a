// Stand-in for UnityEngine.UI.Text: a text on screen; the stand-in's renderer shows it with its path.
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    public class Text : Graphic, IShownOnScreen
    {
        public string text { get; set; } = string.Empty;

        public Font font { get; set; }

        string IShownOnScreen.ScreenLine(string p_path)
        {
            return string.IsNullOrEmpty(text) ? null : "\"" + text + "\"  (" + p_path + ")";
        }
    }
}
