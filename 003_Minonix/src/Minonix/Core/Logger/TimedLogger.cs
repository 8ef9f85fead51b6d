/*
 * Formats log lines as "[time] ContextTypeName: message" from the current UTC time, reusing one
 * StringBuilder.
 */
using System;
using System.Text;

namespace Minonix.Core.Logger
{
    public class TimedLogger : BaseLogger
    {
        private readonly StringBuilder _stringBuilder;

        public TimedLogger()
        {
            _stringBuilder = new StringBuilder();
        }

        protected override string FormattedLog(object context, string message, params object[] args)
        {
            // The builder is shared, so it is emptied on each call; an example result is
            // "[14:05:09] MarketService: done".
            _stringBuilder.Remove(0, _stringBuilder.Length);
            Type contextType = context.GetType();
            return _stringBuilder.Append('[').Append(DateTime.UtcNow.ToLongTimeString()).Append("] ").Append(contextType.Name).Append(": ").AppendFormat(message, args).ToString();
        }
    }
}
