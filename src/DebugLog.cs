using UnityEngine;

/// <summary>
/// The game's own log calls; each hands its message on to Unity's console.
/// </summary>
public static class DebugLog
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
