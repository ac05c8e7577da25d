namespace Dalvevan
{
    /// <summary>
    /// Writes the SDK's messages through Debug.Log, with the SDK prefix, up to the level set.
    /// </summary>
    static class Logger
    {
        static LOGGER_LEVEL level = LOGGER_LEVEL.INFO;

        internal static void SetLevel(LOGGER_LEVEL lvl)
        {
            level = lvl;
        }

        internal static void Info(string message)
        {
            Write(LOGGER_LEVEL.RELEASE, message);
        }

        internal static void Debug(string message)
        {
            Write(LOGGER_LEVEL.DEBUG, message);
        }

        static void Write(LOGGER_LEVEL messageLevel, string message)
        {
            if (level >= messageLevel)
            {
                UnityEngine.Debug.Log(Constants.LOGGER_PREFIX + message);
            }
        }
    }
}
