namespace Indigo.Network.Shared
{
    /// <summary>
    /// A message sent from the server to the client.
    /// </summary>
    public interface IResponse : IMessage
    {
    }
}
