using UnityEngine.Events;

/// <summary>
/// Adapters for UnityActions.
/// </summary>
public static class UnityActionExtensionMethods
{
    /// <summary>
    /// Wraps an action without arguments into one that takes an argument and ignores it.
    /// </summary>
    public static UnityAction<T> Encapsulate<T>(UnityAction p_action)
    {
        return (T p_arg) => p_action();
    }
}
