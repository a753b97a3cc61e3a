// Stand-in for UnityEngine.AndroidJavaObject: an object on the Android side. This machine's Android side holds only what the game asks of it: the player's activity, which runs code on its UI thread at once, and the game's permission requester, which finds the permission given unless STORAGE_PERMISSION=denied.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal const string ACTIVITY = "com.unity3d.player.UnityPlayerActivity";
        private const string PERMISSION_REQUESTER = "com.branevia.utils.PermissionRequester";

        protected string m_className;

        protected AndroidJavaObject()
        {
        }

        /// <summary>A new Java object; new PermissionRequester(activity, listener) answers its listener whether the permission is given.</summary>
        public AndroidJavaObject(string p_className, params object[] p_args)
        {
            m_className = p_className;
            if (p_className != PERMISSION_REQUESTER)
            {
                throw Missing("class " + p_className);
            }
            bool given = Environment.GetEnvironmentVariable("STORAGE_PERMISSION") != "denied";
            Debug.Log(given ? "[Android] Storage permission given (nothing to ask on this machine)." : "[Android] Storage permission refused (STORAGE_PERMISSION=denied).");
            ((AndroidJavaProxy)p_args[1]).Invoke("onPermissionRequestComplete", new object[] { given });
        }

        /// <summary>The running activity.</summary>
        internal static AndroidJavaObject Activity()
        {
            return new AndroidJavaObject { m_className = ACTIVITY };
        }

        /// <summary>Activity.runOnUiThread(runnable) runs it at once: this machine has one thread.</summary>
        public void Call(string p_methodName, params object[] p_args)
        {
            if (m_className != ACTIVITY || p_methodName != "runOnUiThread")
            {
                throw Missing(m_className + "." + p_methodName);
            }
            ((AndroidJavaRunnable)p_args[0])();
        }

        protected static NotSupportedException Missing(string p_what)
        {
            return new NotSupportedException("No " + p_what + " on this machine's Android side.");
        }

        public void Dispose()
        {
        }
    }
}
