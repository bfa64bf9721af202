/*
 * Wraps Unity logging in a global static class. Each call first writes the shared timer's text at
 * the same level, then the message, then calls Update on the timer. The DEBUG symbol and IsEnable
 * gate every call.
 */
using System.Diagnostics;

#pragma warning disable 0436

public static class Debug
{
    /// <summary>
    /// Never assigned here. Because Update runs after each message, the next call's prefix reflects
    /// the state left by the previous call.
    /// </summary>
    private static UIMod.Logger.Timer timer;

    /// <summary>
    /// Calls are removed at compile time unless DEBUG is defined at the call site, and then their
    /// arguments are not evaluated.
    /// </summary>
    [Conditional("DEBUG")]
    public static void Break()
    {
        if (IsEnable())
        {
            UnityEngine.Debug.Break();
        }
    }

    [Conditional("DEBUG")]
    public static void Log(object message)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.Log("timer: " + timer.ToString());
            UnityEngine.Debug.Log(message);
            timer.Update();
        }
    }

    [Conditional("DEBUG")]
    public static void Log(object message, UnityEngine.Object context)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.Log("timer: " + timer.ToString());
            UnityEngine.Debug.Log(message, context);
            timer.Update();
        }
    }

    [Conditional("DEBUG")]
    public static void LogWarning(object message)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.LogWarning("timer: " + timer.ToString());
            UnityEngine.Debug.LogWarning(message);
            timer.Update();
        }
    }
    
    [Conditional("DEBUG")]
    public static void LogWarning(object message, UnityEngine.Object context)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.LogWarning("timer: " + timer.ToString());
            UnityEngine.Debug.LogWarning(message, context);
            timer.Update();
        }
    }

    [Conditional("DEBUG")]
    public static void LogError(object message)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.LogError("timer: " + timer.ToString());
            UnityEngine.Debug.LogError(message);
            timer.Update();
        }
    }

    [Conditional("DEBUG")]
    public static void LogError(object message, UnityEngine.Object context)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.LogError("timer: " + timer.ToString());
            UnityEngine.Debug.LogError(message, context);
            timer.Update();
        }
    }
    
    /// <summary>
    /// The timer prefix goes out through Log, not LogError, so it appears at info level ahead of
    /// the exception entry.
    /// </summary>
    [Conditional("DEBUG")]
    public static void LogException(System.Exception e)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.Log("timer: " + timer.ToString());
            UnityEngine.Debug.LogException(e);
            timer.Update();
        }
    }

    [Conditional("DEBUG")]
    public static void LogException(System.Exception e, UnityEngine.Object context)
    {
        if (IsEnable())
        {
            UnityEngine.Debug.Log("timer: " + timer.ToString());
            UnityEngine.Debug.LogException(e, context);
            timer.Update();
        }
    }

    /// <summary>
    /// Returns true unconditionally, so only the DEBUG symbol ever suppresses output.
    /// </summary>
    static bool IsEnable()
    {
        return true;
    }
}
