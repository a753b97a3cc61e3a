using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    /// <summary>Calls what a scene wires to its start, as a scene's opening animation event does.</summary>
    public class SceneStart : MonoBehaviour
    {
        public UnityEvent OnStart = new UnityEvent();

        private void Start()
        {
            OnStart.Invoke();
        }
    }
}
