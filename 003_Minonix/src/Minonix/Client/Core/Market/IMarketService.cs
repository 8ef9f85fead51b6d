/*
 * The entry point that buys a market item and answers through a Responder.
 */
namespace Minonix.Client.Core.Market
{
    public interface IMarketService
    {
        void Buy(IMarketItem marketItem, AsyncToken.Responder responder);
    }
}
