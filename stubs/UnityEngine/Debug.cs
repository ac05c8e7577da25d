// Stand-in for UnityEngine.Debug: the game's log, printed to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }

        /// <summary>
        /// Unity keeps the log type apart; here it prefixes the text.
        /// </summary>
        static void Write(string kind, object message)
        {
            string line = kind + message;
            lock (Host.Logged) Host.Logged.Add(line);
            Console.WriteLine(line);
        }
    }
}
