// Stand-in for UnityEngine.MonoBehaviour: the game's scripts, with coroutines.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines and Invoke hand their routines to Coroutines.Start, with this behaviour as the
    /// owner; StopCoroutine just marks the given handle done and ignores null.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator p_routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, p_routine);
        }

        /// <summary>Calls the method of that name, public or not, after the delay in game time; unlike a coroutine it goes on while the object is inactive.</summary>
        public void Invoke(string p_methodName, float p_time)
        {
            Coroutines.Start(this, InvokeLater(p_methodName, p_time)).m_keptWhileInactive = true;
        }

        private IEnumerator InvokeLater(string p_methodName, float p_time)
        {
            yield return new WaitForSeconds(p_time);
            System.Reflection.MethodInfo method = null;
            for (System.Type t = GetType(); method == null && t != null; t = t.BaseType)
            {
                method = t.GetMethod(p_methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
            }
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + p_methodName + " couldn't be called.");
                yield break;
            }
            method.Invoke(this, null);
        }

        public void StopCoroutine(Coroutine p_routine)
        {
            if (p_routine != null)
            {
                p_routine.m_done = true;
            }
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }
}
