// Stand-in for UnityEngine.Events.UnityAction: the callbacks of a UnityEvent.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 p_arg0);

    public delegate void UnityAction<T0, T1>(T0 p_arg0, T1 p_arg1);
}
