/*
 * Log sink with separate log, warning and error methods, each taking a LogType.
 */
namespace Minonix.Core.Logger
{
	public interface ILogHandler
	{
		void Log(LogType type, string message);

		void Warning(LogType type, string message);

		void Error(LogType type, string message);
	}
}
