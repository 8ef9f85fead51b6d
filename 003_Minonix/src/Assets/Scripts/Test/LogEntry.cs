/*
 * Holds one captured log message: when it was logged, its type, the condition text and the stack
 * trace.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Test
{
    public class LogEntry
    {
        public DateTime DateTime { get; set; }
        public LogType LogType { get; set; }
        public string Condition { get; set; }
        public string StackTrace { get; set; }

        public override string ToString()
        {
            // Example output: "[14:05:09 +03] [Error] message", then "-----", then the stack trace
            // on the following lines; "zz" is the offset from UTC in whole hours.
            return string.Format("[{0}] [{1}] {2}\n-----\n{3}", DateTime.ToString("HH:mm:ss zz"), LogType, Condition, StackTrace);
        }
    }
}
