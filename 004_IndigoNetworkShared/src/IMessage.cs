/*
 * Defines the one member every network message exposes: its integer event id.
 */
namespace Indigo.Network.Shared
{
    public interface IMessage
    {
        int Event { get; }
    }
}
