/*
 * Implementers must expose a read-only integer Id and a string Name.
 */
namespace Motor.Protocol.Messages
{
    public interface IMessage
    {
        int Id { get; }
        string Name { get; }
    }
}
