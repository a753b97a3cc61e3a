// Stand-in for UnityEngine.Animator: its parameters kept as plain state; no state machine runs and nothing is drawn, but a trigger
// given a clip plays it for its length and then sends the clip's end event to the object's components, as an animation event does,
// and a bool given objects shows them while it is set, as its state's clip does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> m_parameters = new Dictionary<int, object>();
        private readonly Dictionary<int, (AnimationClip clip, string endEvent)> m_triggerClips = new Dictionary<int, (AnimationClip, string)>();
        private readonly Dictionary<int, GameObject[]> m_boolShown = new Dictionary<int, GameObject[]>();
        private (AnimationClip clip, string endEvent)? m_playing;
        private float m_time;

        /// <summary>The stand-in's way to give a trigger's state its clip and the event at the clip's end (the engine reads both from the controller).</summary>
        public void AddTriggerClip(string p_trigger, AnimationClip p_clip, string p_endEvent)
        {
            m_triggerClips[StringToHash(p_trigger)] = (p_clip, p_endEvent);
        }

        /// <summary>The stand-in's way to give a bool's state the objects its clip shows: they are active only while the bool is set.</summary>
        public void AddBoolShown(string p_bool, params GameObject[] p_shown)
        {
            m_boolShown[StringToHash(p_bool)] = p_shown;
            System.Array.ForEach(p_shown, go => go.SetActive(false));
        }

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
            if (m_boolShown.TryGetValue(StringToHash(p_name), out GameObject[] shown))
            {
                System.Array.ForEach(shown, go => go.SetActive(p_value));
            }
        }

        public void SetInteger(int p_id, int p_value)
        {
            m_parameters[p_id] = p_value;
        }

        /// <summary>Sets the trigger; with no state machine, nothing consumes it, but its clip, if given, plays.</summary>
        public void SetTrigger(int p_id)
        {
            m_parameters[p_id] = true;
            if (m_triggerClips.TryGetValue(p_id, out (AnimationClip clip, string endEvent) state))
            {
                m_playing = state;
                m_time = 0f;
            }
        }

        private void Update()
        {
            if (m_playing == null || (m_time += Time.deltaTime) < m_playing.Value.clip.length)
            {
                return;
            }
            string endEvent = m_playing.Value.endEvent;
            m_playing = null;
            foreach (Component component in gameObject.m_components.ToArray())
            {
                Engine.Send(component, endEvent);
            }
        }
    }
}
