/*
 * Null-checked invocation for Action delegates of zero to three parameters. Each overload calls
 * the delegate only when it is non-null, so callers can fire an unassigned callback or event field
 * without checking it first.
 */
using System;

public static class ActionExtensionMethods
{
    public static void SafeCall(this Action p_action)
    {
        if (p_action != null)
        {
            p_action();
        }
    }

    public static void SafeCall<T>(this Action<T> p_action, T p_parameter)
    {
        if (p_action != null)
        {
            p_action(p_parameter);
        }
    }

    public static void SafeCall<T,U>(this Action<T,U> p_action, T p_parameter1, U p_parameter2)
    {
        if (p_action != null)
        {
            p_action(p_parameter1, p_parameter2);
        }
    }

    public static void SafeCall<T,U,V>(this Action<T,U,V> p_action, T p_parameter1, U p_parameter2, V p_parameter3)
    {
        if (p_action != null)
        {
            p_action(p_parameter1, p_parameter2, p_parameter3);
        }
    }
}
