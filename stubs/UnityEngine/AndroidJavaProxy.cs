// Stand-in for UnityEngine.AndroidJavaProxy: a C# object standing for a Java interface; the Android side's calls reach its methods of the same name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        private readonly string m_javaInterface;

        public AndroidJavaProxy(string p_javaInterface)
        {
            m_javaInterface = p_javaInterface;
        }

        /// <summary>A call from the Android side: the proxy's method of that name, public or not.</summary>
        public virtual object Invoke(string p_methodName, object[] p_args)
        {
            MethodInfo method = GetType().GetMethod(p_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null)
            {
                throw new MissingMethodException("The proxy for " + m_javaInterface + " has no method " + p_methodName);
            }
            return method.Invoke(this, p_args);
        }
    }
}
