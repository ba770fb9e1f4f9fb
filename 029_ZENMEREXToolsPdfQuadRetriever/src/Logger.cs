/*
 * Wraps one NLog logger named "Project Conversion" and records whether an error or an exception
 * was logged through it. Log writes at a given level, and LogException writes an exception at
 * Error level, adding a disk-space hint for some SQL errors. The two flags can be read afterwards.
 */
using NLog;
using System;
using System.Collections.Generic;

namespace ZENMEREX.Tools.PdfQuadRetriever
{
    internal class Logger
    {
        private NLog.Logger _log;

        /// <summary>
        /// Each flag is set by the matching kind of log call and never cleared.
        /// </summary>
        private bool myHasNonFatalError;
        private bool myHasException;

        internal Logger()
        {
            _log = NLog.LogManager.GetLogger("Project Conversion");
        }

        internal bool HasNonFatalError
        {
            get
            {
                return myHasNonFatalError;
            }
        }

        internal bool HasException
        {
            get
            {
                return myHasException;
            }
        }

        /// <summary>
        /// Only Debug, Info, Warn and Error are in the level map, so any other level makes the
        /// lookup throw KeyNotFoundException before anything is logged.
        /// </summary>
        internal void Log(LogLevel level, string format, params object[] args)
        {
            LogLevel nLogLevel = LevelToNLogLevel(level);
            _log.Log(nLogLevel, format, args);

            if (level == LogLevel.Error)
            {
                myHasNonFatalError = true;
            }
        }

        /// <summary>
        /// Without a level the message is logged as an error.
        /// </summary>
        internal void Log(string format, params object[] args)
        {
            Log(LogLevel.Error, format, args);

            myHasNonFatalError = true;
        }

        // Log exception as error and continue with execution
        internal void LogException(Exception e, String message = "")
        {
            String exception_message = message + " --- " + e.Message;

            // The hint is added only for a SqlException whose message contains " space "
            // (case-sensitive) together with " insufficient " in any case or " full".
            if ((e is System.Data.SqlClient.SqlException) && e.Message.Contains(" space "))
            {
                if (e.Message.ToLower().Contains(" insufficient ") || e.Message.Contains(" full"))
                {
                    exception_message = "You may not have enough disk space available. " + exception_message;
                }
            }

            myHasException = true;

            _log.LogException(
              LogLevel.Error, exception_message, e);

          }

        private LogLevel LevelToNLogLevel(LogLevel level)
        {
            // Maps each of the four supported levels to itself.
            Dictionary<LogLevel, LogLevel> levelMap = new Dictionary<LogLevel, LogLevel>()
                {
                    { LogLevel.Debug, LogLevel.Debug },
                    { LogLevel.Info,  LogLevel.Info },
                    { LogLevel.Warn,  LogLevel.Warn },
                    { LogLevel.Error, LogLevel.Error }
                };

            return levelMap[level];
        }
    }
}
