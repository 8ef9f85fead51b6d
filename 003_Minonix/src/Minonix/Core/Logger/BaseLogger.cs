using System.Collections.Generic;
using Minonix.Core.Logger.Handlers;

namespace Minonix.Core.Logger
{
    /// <summary>
    /// Passes each message that every filter allows, formatted by the subclass, to every handler
    /// at its level. It starts with a handler writing to the Unity console.
    /// </summary>
    public abstract class BaseLogger : ILogger
    {
        private readonly List<ILogHandler> _handlers = new List<ILogHandler> { new DebugHandler() };
        private readonly List<ILogFilter> _filters = new List<ILogFilter>();

        public void Log(object context, string message)
        {
            Log(context, LogLevel.Log, LogType.None, message);
        }

        public void Log(object context, LogLevel level, string message)
        {
            Log(context, level, LogType.None, message);
        }

        public void Log(object context, LogType type, string message)
        {
            Log(context, LogLevel.Log, type, message);
        }

        public void Log(object context, LogLevel level, LogType type, string message, params object[] args)
        {
            if (!_filters.TrueForAll(filter => filter.Allowed(level, type)))
            {
                return;
            }

            string text = FormattedLog(context, message, args);
            foreach (var handler in _handlers)
            {
                switch (level)
                {
                    case LogLevel.Warning:
                        handler.Warning(type, text);
                        break;
                    case LogLevel.Error:
                        handler.Error(type, text);
                        break;
                    default:
                        handler.Log(type, text);
                        break;
                }
            }
        }

        public void AddHandler(ILogHandler handler)
        {
            _handlers.Add(handler);
        }

        public void AddFilter(ILogFilter filter)
        {
            _filters.Add(filter);
        }

        protected abstract string FormattedLog(object context, string message, params object[] args);
    }
}
