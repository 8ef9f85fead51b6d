/*
 * Internal log handler that also accepts ILogFilter instances.
 */
namespace Minonix.Core.Logger
{
    internal interface IFiltratedLogHandler : ILogHandler
    {
        void AddFilter(ILogFilter filter);
    }
}
