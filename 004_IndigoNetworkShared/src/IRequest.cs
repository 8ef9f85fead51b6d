namespace Indigo.Network.Shared
{
    /// <summary>
    /// A message sent from the client to the server.
    /// </summary>
    public interface IRequest : IMessage
    {
    }
}
