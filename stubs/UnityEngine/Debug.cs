// Stand-in for UnityEngine's Debug: errors and exceptions go to standard error, the rest only when UNITY_LOG is set (engine stand-in, not the real engine).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static readonly bool verbose = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_LOG"));

        static string last;

        // A line that repeats the one before (an error raised every frame) is written once.
        static void Write(string level, object message, bool always)
        {
            string line = level + message;
            if ((always || verbose) && line != last)
            {
                Console.Error.WriteLine(line);
                last = line;
            }
        }

        public static void Log(object message)
        {
            Write("", message, false);
        }

        public static void Log(object message, Object context)
        {
            Write("", message, false);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: ", message, false);
        }

        public static void LogWarning(object message, Object context)
        {
            Write("Warning: ", message, false);
        }

        public static void LogError(object message)
        {
            Write("Error: ", message, true);
        }

        public static void LogError(object message, Object context)
        {
            Write("Error: ", message, true);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: ", exception, true);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write("Exception: ", exception, true);
        }

        // Pauses the editor only; a player (as here) carries on.
        public static void Break()
        {
        }
    }
}
