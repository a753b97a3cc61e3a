// Stand-in for UnityEngine.AndroidJavaRunnable: code handed to the Android side to run (on its UI thread).
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();
}
