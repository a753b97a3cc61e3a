// Stand-in for the engine's yield instructions: what a coroutine waits on.
using System;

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

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float m_waitUntil;

        public WaitForSecondsRealtime(float p_seconds)
        {
            m_waitUntil = Time.realtimeSinceStartup + p_seconds;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_waitUntil - 1e-4f; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> p_predicate)
        {
            m_predicate = p_predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> p_predicate)
        {
            m_predicate = p_predicate;
        }

        public override bool keepWaiting
        {
            get { return m_predicate(); }
        }
    }
}
