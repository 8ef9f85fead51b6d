using Indigo.Network.Shared;
using Indigo.Network.Shared.Types;

namespace Minonix.Network.Responses
{
    /// <summary>
    /// Base class of all server responses
    /// </summary>
    public abstract class ResponseBase : IResponse
    {
        /// <summary>
        /// Event code that routes this response on the client.
        /// </summary>
        public abstract int Event { get; }
    }
}
