using Minonix.Core.Logger;

namespace Minonix.Utils.Logger
{
    /// <summary>
    /// Static entry point over a single TimedLogger built in the static constructor. Enable and
    /// LogAvailable both start true.
    /// </summary>
    public static class LogService
    {
        static LogService()
        {
            Logger = new TimedLogger();            
            Enable = true;
            LogAvailable = true;
        }

        public static bool Enable { get; set; }
        public static bool LogAvailable { get; set; }

        private static ILogger Logger { get; set; }

        public static void Log(object context, string message)
        {
            // Log and Warning calls are dropped when either flag is false.
            if (!LogAvailable || !Enable)
            {
                return;
            }

            Logger.Log(context, LogLevel.Log, message);
        }

        public static void Log(object context, LogType type, string message)
        {
            if (!LogAvailable || !Enable)
            {
                return;
            }

            Logger.Log(context, LogLevel.Log, type, message);
        }

        public static void Log(object context, LogType type, string message, params object[] args)
        {
            if (!LogAvailable || !Enable)
            {
                return;
            }

            Logger.Log(context, LogLevel.Log, type, message, args);
        }

        public static void Warning(object context, string message)
        {
            if (!LogAvailable || !Enable)
            {
                return;
            }

            Logger.Log(context, LogLevel.Warning, message);
        }

        public static void Warning(object context, LogType type, string message)
        {
            if (!LogAvailable || !Enable)
            {
                return;
            }

            Logger.Log(context, LogLevel.Warning, type, message);
        }

        public static void Warning(object context, LogType type, string message, params object[] args)
        {
            if (!LogAvailable || !Enable)
            {
                return;
            }

            Logger.Log(context, LogLevel.Warning, type, message, args);
        }

        /// <summary>
        /// Errors ignore Enable and LogAvailable and are always forwarded.
        /// </summary>
        public static void Error(object context, string message)
        {            
            Logger.Log(context, LogLevel.Error, message);
        }

        public static void Error(object context, LogType type, string message)
        {
            Logger.Log(context, LogLevel.Error, type, message);
        }

        public static void Error(object context, LogType type, string message, params object[] args)
        {
            Logger.Log(context, LogLevel.Error, type, message, args);
        }

        /// <summary>
        /// Handlers and filters go on the one shared logger, so they affect every caller.
        /// </summary>
        public static void AddHandler(ILogHandler handler)
        {
            Logger.AddHandler(handler);
        }

        public static void AddFilter(ILogFilter filter)
        {
            Logger.AddFilter(filter);
        }
    }
}
