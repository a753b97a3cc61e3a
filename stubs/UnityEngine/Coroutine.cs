// Stand-in for UnityEngine.Coroutine, and the scheduler that runs coroutines between frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waitingOn;
        internal double m_resumeAt;
        internal int m_waitFrame;
        internal bool m_waitSetAtEndOfFrame;
        internal bool m_done;
        internal bool m_keptWhileInactive;

        internal Coroutine(MonoBehaviour p_owner, IEnumerator p_routine)
        {
            m_owner = p_owner;
            m_stack.Push(p_routine);
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();
        private static bool s_inEndOfFrame;

        internal static Coroutine Start(MonoBehaviour p_owner, IEnumerator p_routine)
        {
            Coroutine coroutine = new Coroutine(p_owner, p_routine);
            s_running.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopAll(Component p_owner)
        {
            s_running.ForEach(c => c.m_done |= c.m_owner == (object)p_owner && !c.m_keptWhileInactive);
        }

        internal static void Reset()
        {
            s_running.Clear();
        }

        /// <summary>Resumes what waits on a frame, on time or on an operation (after Update), or on the end of the frame.</summary>
        internal static void Step(bool p_endOfFrame)
        {
            s_inEndOfFrame = p_endOfFrame;
            foreach (Coroutine coroutine in s_running.ToArray())
            {
                if (!coroutine.m_done && (!coroutine.m_owner || !coroutine.m_keptWhileInactive && !coroutine.m_owner.gameObject.activeInHierarchy))
                {
                    coroutine.m_done = true;
                }
                if (!coroutine.m_done && Ready(coroutine, p_endOfFrame))
                {
                    Advance(coroutine);
                }
            }
            s_running.RemoveAll(c => c.m_done);
            s_inEndOfFrame = false;
        }

        private static bool Ready(Coroutine p_coroutine, bool p_endOfFrame)
        {
            object wait = p_coroutine.m_waitingOn;
            bool earlierFrame = p_coroutine.m_waitFrame < Time.frameCount;
            if (wait is WaitForEndOfFrame)
            {
                return p_endOfFrame && (earlierFrame || !p_coroutine.m_waitSetAtEndOfFrame);
            }
            if (p_endOfFrame)
            {
                return false;
            }
            switch (wait)
            {
                case WaitForSeconds _:
                    return earlierFrame && Time.s_time >= p_coroutine.m_resumeAt - 1e-4;
                case AsyncOperation operation:
                    return operation.isDone;
                case Coroutine other:
                    return other.m_done;
                // Any other value, such as a WaitForFixedUpdate, resumes in the next frame after
                // Update; Unity resumes a WaitForFixedUpdate after the physics step.
                default:
                    return earlierFrame;
            }
        }

        private static void Advance(Coroutine p_coroutine)
        {
            while (!p_coroutine.m_done)
            {
                IEnumerator top = p_coroutine.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    p_coroutine.m_done = true;
                    return;
                }
                if (!moved)
                {
                    p_coroutine.m_stack.Pop();
                    p_coroutine.m_done = p_coroutine.m_stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    p_coroutine.m_stack.Push(nested);
                    continue;
                }
                p_coroutine.m_waitingOn = current;
                p_coroutine.m_waitFrame = Time.frameCount;
                p_coroutine.m_waitSetAtEndOfFrame = s_inEndOfFrame;
                if (current is WaitForSeconds seconds)
                {
                    p_coroutine.m_resumeAt = Time.s_time + seconds.m_Seconds;
                }
                if (current is Coroutine other && other.m_done)
                {
                    continue;
                }
                return;
            }
        }
    }
}
