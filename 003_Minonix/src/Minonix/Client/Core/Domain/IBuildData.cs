/*
 * Exposes one flag that tells whether this is a release build.
 */
namespace Minonix.Client.Core.Domain
{
    public interface IBuildData
    {
        bool Release { get; }
    }
}
