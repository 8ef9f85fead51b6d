/*
 * Turns store actions into one request message each on the shared client and passes the typed
 * success or fail reply back through the caller's callbacks. Every method has the same shape:
 * build the request, send it with two reply handlers, and drop the emitter argument so callers see
 * only the reply message. Both callbacks are invoked without a null check, so callers must supply
 * both.
 */
using Motor.Client.Network;
using Motor.Protocol.Messages;
using System;

namespace Minonix.Client.Network.Proxy
{

    public class StoreProxy : NetworkProxy, IStoreProxy
    {
        
        public StoreProxy(MotorClient client)
            : base(client)
        {
        }        

        /// <summary>
        /// The id is sent as the request's PackageId, and the BuyItemSuccess or BuyItemFail reply
        /// reaches the caller unchanged.
        /// </summary>
        public void BuyItem(int id, Action<BuyItemSuccess> succeed, Action<BuyItemFail> failed)
        {
            this.Client.SendMessage<BuyItemSuccess, BuyItemFail>(new BuyItem() { PackageId = id }, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }

        /// <summary>
        /// Despite the name, this sends a GetEnergyCost request carrying the amount rather than a
        /// purchase; BuyEnergy is the method that sends the purchase request.
        /// </summary>
        public void SelectEnergyForBuy(int amount, Action<GetEnergyCostSuccess> succeed, Action<GetEnergyCostFail> failed)
        {
            this.Client.SendMessage<GetEnergyCostSuccess, GetEnergyCostFail>(new GetEnergyCost() { Amount = amount }, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }

        public void BuyEnergy(int amoaunt, Action<BuyEnergySuccess> succeed, Action<BuyEnergyFail> failed)
        {
            this.Client.SendMessage<BuyEnergySuccess, BuyEnergyFail>(new BuyEnergy() { Amount = amoaunt }, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }

        public void BuyDust(int amount, Action<BuyDustSuccess> succeed, Action<BuyDustFail> failed)
        {
            // The amount goes out as-is with no range check here, so the server reply alone
            // decides whether a zero or negative amount succeeds.
            this.Client.SendMessage<BuyDustSuccess, BuyDustFail>(new BuyDust(){ Amount = amount }, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }

        public void BuyArtifact(int id, int amount, Action<BuyArtifactSuccess> succeed, Action<BuyArtifactFail> failed)
        {
            // The artifact id and the amount travel together in one request, so a single reply
            // covers the whole quantity.
            var request = new BuyArtifact {ArtifactId = id, Amount = amount};
            this.Client.SendMessage<BuyArtifactSuccess, BuyArtifactFail>(request, (emitter, message) =>
            {
                succeed(message);
            }, (emitter, message) =>
            {
                failed(message);
            });
        }
        
    }
}
