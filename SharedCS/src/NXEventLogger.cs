/*
 * Writes entries to the Windows Application event log, under a source name read from the app
 * config key EventLogSource. The EventLog is created lazily by the first call to Log and kept in
 * static state. If the source cannot be read, is not registered, or the check for it is denied,
 * nothing is written. Each later call then tries the setup again. The public helpers choose the
 * entry type and pass an optional set of replacement strings.
 */
using System.Diagnostics;
using SharedCS.Configuration;

namespace SharedCS
{
    public class NXEventLogger
    {
        private const string _eventLog = "Application";
        private static string _eventSource = "";
        private const string _configEventLogSourceKey = "EventLogSource";
        private static EventLog _log = null;
        private static AppConfigReaderWriter _configReader = new AppConfigReaderWriter();

        private static void InitLog()
        {

            try
            {
                // If the read fails, the source stays empty and no EventLog is created below.
                _configReader.ReadValue(_configEventLogSourceKey, out _eventSource);
            }
            catch (System.Exception)
            {
                _eventSource = "";
            }

            // Logging goes ahead only when the source is already registered; this class never
            // creates it. Without admin rights the check throws, and logging is skipped too.
            try
            {
                if (EventLog.SourceExists(_eventSource))
                {
                    _log = new EventLog(_eventLog, ".", _eventSource);
                }
            }
            catch (System.Security.SecurityException)
            {
            }
        }

        /// <summary>
        /// Passing null makes Log write the event without replacement strings.
        /// </summary>
        public static void LogInfo(long msgID)
        {
            Log(msgID, EventLogEntryType.Information, null);
        }

        public static void LogInfo(long msgID, params object[] values)
        {
            Log(msgID, EventLogEntryType.Information, values);
        }


        public static void LogWarning(long msgID)
        {
            Log(msgID, EventLogEntryType.Warning, null);
        }

        public static void LogWarning(long msgID, params object[] values)
        {
            Log(msgID, EventLogEntryType.Warning, values);
        }


        public static void LogError(long msgID)
        {
            Log(msgID, EventLogEntryType.Error, null);
        }

        public static void LogError(long msgID, params object[] values)
        {
            Log(msgID, EventLogEntryType.Error, values);
        }


        public static void LogDetectFatal(string msg)
        {
            // The message goes in as the single replacement string for the fatal-detected ID.
            Log((long)EventLogIds.Ids.FatalErrorDetected, EventLogEntryType.Error, msg);
        }


        public static void LogStopFatal(string msg)
        {
            Log((long)EventLogIds.Ids.FatalErrorStop, EventLogEntryType.Error, msg);
        }


        private static void Log(long msgID, EventLogEntryType enumEvtType, params object[] values)
        {
            if (_log == null) InitLog();

            // If the event source is still not ready, ignore silently.
            if (_log != null)
            {
                // Category 0 is used for every entry.
                EventInstance evtInstance = new EventInstance(msgID, 0, enumEvtType);
                if (values == null)
                {
                    _log.WriteEvent(evtInstance);
                }
                else
                {
                    _log.WriteEvent(evtInstance, values);
                }
            }
        }
    }
}
