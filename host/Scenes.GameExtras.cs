using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The race's extras (the easter egg heart, the co-driver, the tutorial's hints), before the application wakes.</summary>
        private static void GameExtras(GameObject p_app)
        {
        }
    }
}
