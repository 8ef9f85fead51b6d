namespace Minonix.Core.Logger
{
    public interface ILogger
    {
        void Log(object context, string message);

        void Log(object context, LogLevel level, string message);

        /// <summary>
        /// LogType here resolves to Minonix.Core.Logger.LogType, not UnityEngine.LogType, since
        /// this file does not import UnityEngine.
        /// </summary>
        void Log(object context, LogType type, string message);

        /// <summary>
        /// args is a params array, so formatting arguments can follow the message.
        /// </summary>
        void Log(object context, LogLevel level, LogType type, string message, params object[] args);

        void AddHandler(ILogHandler handler);

        void AddFilter(ILogFilter filter);
    }
}
