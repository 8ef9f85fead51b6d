/*
 * Forwards each message to Unity's console at the matching severity; the log type argument is
 * ignored, so every category prints the same way.
 */
namespace Minonix.Core.Logger.Handlers
{
    using UnityEngine;
    using LogType = Minonix.Core.Logger.LogType;

    public sealed class DebugHandler : ILogHandler
    {
        public DebugHandler()
        {
        }

        public void Log(LogType type, string message)
        {
            Debug.Log(message);
        }

        public void Warning(LogType type, string message)
        {
            Debug.LogWarning(message);
        }

        public void Error(LogType type, string message)
        {
            Debug.LogError(message);
        }
    }
}
