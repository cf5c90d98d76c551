using UnityEngine;

/// <summary>
/// The project's log front; it prints through Debug.
/// </summary>
public static class XDebug
{
    public static void Log(object message)
    {
        Debug.Log(message);
    }

    public static void LogError(object message)
    {
        Debug.LogError(message);
    }
}
