using log4net;

namespace Dradavex.Logging
{
    /// <summary>
    /// Writes the program's log through log4net; Debug without a type logs under Log itself.
    /// </summary>
    public static class Log
    {
        public static void Debug(string message)
        {
            Debug<LogType>(message);
        }

        public static void Debug<T>(string message)
        {
            LogManager.GetLogger(typeof(T)).Debug(message);
        }

        public static void Error<T>(string message)
        {
            LogManager.GetLogger(typeof(T)).Error(message);
        }

        private sealed class LogType { }
    }
}
