// Stand-in for UnityEngine.AndroidJavaClass: a class on the Android side; UnityPlayer's static currentActivity is the only one asked for.
namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        private const string UNITY_PLAYER = "com.unity3d.player.UnityPlayer";

        public AndroidJavaClass(string p_className)
        {
            m_className = p_className;
        }

        public T GetStatic<T>(string p_fieldName)
        {
            if (m_className != UNITY_PLAYER || p_fieldName != "currentActivity")
            {
                throw Missing(m_className + "." + p_fieldName);
            }
            return (T)(object)Activity();
        }
    }
}
