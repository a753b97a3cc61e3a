// Stand-in for the engine's yield instructions: what a coroutine waits on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>Waits in game time, which follows Time.timeScale.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float p_seconds)
        {
            m_Seconds = p_seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
