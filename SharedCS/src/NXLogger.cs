using System;
using NLog;

namespace SharedCS
{
    /// <summary>
    /// The program's log, written through NLog (its targets come from NLog.config beside the
    /// program).
    /// </summary>
    public static class NXLogger
    {
        private static readonly Logger _logger = LogManager.GetLogger("NXServer");

        public static void LogTrace(string message) { _logger.Trace(message); }

        public static void LogDebug(string message) { _logger.Debug(message); }

        public static void LogInfo(string message) { _logger.Info(message); }

        public static void LogError(string message) { _logger.Error(message); }

        /// <summary>
        /// A fatal exception is logged at the Fatal level, any other at the Error level, with the
        /// message and the detail text when they are given.
        /// </summary>
        public static void LogException(Exception ex, bool isFatal, string message, string detail)
        {
            _logger.Log(isFatal ? LogLevel.Fatal : LogLevel.Error, ex, "{0} {1}", message, detail);
        }
    }
}
