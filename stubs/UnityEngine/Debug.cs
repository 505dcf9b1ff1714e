// Stand-in for Unity's UnityEngine.Debug: the log. Log/LogWarning go to stdout when Engine.Verbose;
// errors and exceptions always go to stderr.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            if (Engine.Verbose)
            {
                Console.Out.WriteLine(Format(message));
            }
        }

        public static void LogWarning(object message)
        {
            if (Engine.Verbose)
            {
                Console.Out.WriteLine("Warning: " + Format(message));
            }
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Format(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        private static string Format(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
