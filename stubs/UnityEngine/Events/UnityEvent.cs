// Stand-in for UnityEngine.Events.UnityEvent: the callbacks that a scene or a script wires to an event.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// This event has no RemoveListener and no persistent listeners set in a scene; Unity's
    /// UnityEvent has both.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction p_call)
        {
            m_calls.Add(p_call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> p_call)
        {
            m_calls.Add(p_call);
        }

        public void RemoveListener(UnityAction<T0> p_call)
        {
            m_calls.Remove(p_call);
        }

        public void Invoke(T0 p_arg0)
        {
            foreach (UnityAction<T0> call in m_calls.ToArray())
            {
                call(p_arg0);
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0, T1>
    {
        private readonly List<UnityAction<T0, T1>> m_calls = new List<UnityAction<T0, T1>>();

        public void AddListener(UnityAction<T0, T1> p_call)
        {
            m_calls.Add(p_call);
        }

        public void RemoveListener(UnityAction<T0, T1> p_call)
        {
            m_calls.Remove(p_call);
        }

        public void Invoke(T0 p_arg0, T1 p_arg1)
        {
            foreach (UnityAction<T0, T1> call in m_calls.ToArray())
            {
                call(p_arg0, p_arg1);
            }
        }
    }
}
