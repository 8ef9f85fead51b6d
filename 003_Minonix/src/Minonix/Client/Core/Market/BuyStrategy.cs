/*
 * Base class for purchase handlers: Buy stores the responder, then a subclass's OnBuy reports the
 * result through Succeed or Failed.
 */
using Minonix.Client.Core.AsyncToken;

namespace Minonix.Client.Core.Market
{
    public abstract class BuyStrategy : IBuyStrategy
    {
        private Responder _responder;

        protected BuyStrategy()
        {
        }

        public void Buy(IMarketItem marketItem, Responder responder)
        {
            // A second Buy before the first one reports replaces this responder, so both results
            // go to the newer one.
            _responder = responder;
            OnBuy(marketItem);
        }

        protected void Succeed(object succeed)
        {
            _responder.Succeed(succeed);
        }

        protected void Failed(object failed)
        {
            _responder.Failed(failed);
        }

        protected abstract void OnBuy(IMarketItem marketItem);
    }
}
