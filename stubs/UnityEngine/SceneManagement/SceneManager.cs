// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are the builders that the host registered.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame.</summary>
        public static void LoadScene(string p_name)
        {
            Engine.LoadScene(p_name);
        }
    }
}
