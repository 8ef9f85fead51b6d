/*
 * Sends account-level user requests (character name, promo code, marking messages read) over the
 * shared client. Each method reduces its replies to plain callbacks: success carries no data, and
 * failure carries only the reply's reason converted to text.
 */
using Motor.Client.Network;
using Motor.Protocol.Messages;
using Motor.Shared;
using System;
using System.Collections.Generic;

namespace Minonix.Client.Network.Proxy
{
    public class UserProxy : NetworkProxy, IUserProxy
    {
        public UserProxy(MotorClient client) : base(client)
        {
        }

        public void SetCharacterName(string characterName, Action onSuccess, Action<string> onFail)
        {
            var requestMessage = new SetCharacterName {Value = characterName};
            this.Client.SendMessage<SetCharacterNameSuccess, SetCharacterNameFail>(requestMessage, (emitter, message) =>
            {
                // The success reply's contents are discarded; callers only learn that the name was
                // accepted.
                onSuccess();
            }, (emitter, message) =>
            {
                // The reason is passed through ToString, so callers receive text instead of the
                // typed reason; all three methods do the same.
                onFail(message.Reason.ToString());
            });
        }
        
        public void UsePromoCode(string promoCode,Action onSuccess, Action<string> onFail)
        {
            var requestMessage = new UsePromoCode { Code = promoCode };
            this.Client.SendMessage<UsePromoCodeSuccess, UsePromoCodeFail>(requestMessage, (emitter, message) =>
            {
                onSuccess();
            }, (emitter, message) =>
            {
                onFail(message.Reason.ToString());
            });
        }

        public void ReadMessage(List<ObjectId> messsageIds, Action onSuccess, Action<string> onFail)
        {
            // All ids go in one ReadMessage request, so one success or failure covers the whole
            // batch.
            var requestMessage = new ReadMessage { MessageIds = messsageIds};
            this.Client.SendMessage<ReadMessageSuccess, ReadMessageFail>(requestMessage, (emitter, message) =>
            {
                onSuccess();
            }, (emitter, message) =>
            {
                onFail(message.Reason.ToString());
            });
        }

    }
}
