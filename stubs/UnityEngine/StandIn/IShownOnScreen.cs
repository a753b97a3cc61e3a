// Part of the engine stand-in: what its text renderer shows of a component (a text, a button, a toggle).
namespace UnityEngine.StandIn
{
    internal interface IShownOnScreen
    {
        /// <summary>The line the screen shows for this component, or null to show nothing; path is the object's path.</summary>
        string ScreenLine(string p_path);
    }
}
