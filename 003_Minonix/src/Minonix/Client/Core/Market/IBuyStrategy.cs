/*
 * Buys one market item and answers through a Responder.
 */
using Minonix.Client.Core.AsyncToken;

namespace Minonix.Client.Core.Market
{
    public interface IBuyStrategy
    {
        void Buy(IMarketItem marketItem, Responder responder);
    }
}
