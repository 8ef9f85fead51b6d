/*
 * Decides whether a message of a given level and type is allowed.
 */
namespace Minonix.Core.Logger
{
    public interface ILogFilter
    {
        bool Allowed(LogLevel level, LogType type);
    }
}
