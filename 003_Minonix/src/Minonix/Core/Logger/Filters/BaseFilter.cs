/*
 * Acts as a block list of exact level-and-type pairs: Allowed returns false only for a pair added
 * through AddFilter, and true for everything else.
 */
namespace Minonix.Core.Logger.Filters
{
    using System;
    using System.Collections.Generic;

    public class BaseFilter : ILogFilter
    {
        private readonly List<LogPair> _filters;

        public BaseFilter()
        {
            _filters = new List<LogPair>();
        }

        public bool Allowed(LogLevel level, LogType type)
        {
            if (_filters.Exists(pair => pair.Level == level && pair.Type == type))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Duplicate pairs are accepted and change nothing.
        /// </summary>
        public void AddFilter(LogLevel level, LogType type)
        {
            _filters.Add(new LogPair { Level = level, Type = type });
        }

        private struct LogPair
        {
            public LogLevel Level;
            public LogType Type;
        }
    }
}
