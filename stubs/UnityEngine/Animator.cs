// Stand-in for UnityEngine.Animator: its parameters kept as plain state; no state machine runs and nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_parameters = new Dictionary<int, object>();

        /// <summary>The id of a parameter name, the same for the same name.</summary>
        public static int StringToHash(string p_name)
        {
            int hash = 17;
            foreach (char c in p_name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public void SetBool(string p_name, bool p_value)
        {
            m_parameters[StringToHash(p_name)] = p_value;
        }

        public void SetInteger(int p_id, int p_value)
        {
            m_parameters[p_id] = p_value;
        }

        /// <summary>Sets the trigger; with no state machine, nothing consumes it.</summary>
        public void SetTrigger(int p_id)
        {
            m_parameters[p_id] = true;
        }
    }
}
