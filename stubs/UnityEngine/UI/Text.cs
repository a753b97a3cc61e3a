// Stand-in for UnityEngine.UI.Text: a text on screen; the stand-in's renderer shows it with its path.
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    public class Text : Graphic, IShownOnScreen
    {
        public string text { get; set; } = string.Empty;

        private static readonly Font s_defaultFont = new Font { name = "Arial" };

        /// <summary>The engine's built-in font until the scene gives another, as a new Text has.</summary>
        public Font font { get; set; } = s_defaultFont;

        string IShownOnScreen.ScreenLine(string p_path)
        {
            return string.IsNullOrEmpty(text) ? null : "\"" + text + "\"  (" + p_path + ")";
        }
    }
}
