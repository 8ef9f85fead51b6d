/*
 * Carries a package id under the BeginTransaction code; BeginTransactionResponse answers with an
 * InternalTransactionId string.
 */
using Indigo.Network.Shared;

namespace Minonix.Network.Requests
{
    [NetworkEvent(Events.BeginTransaction)]
    public class BeginTransactionRequest : IRequest
    {
        public int Event
        {
            get { return Events.BeginTransaction; }
        }

        public int PackageId { get; set; }
    }
}
