/*
 * Spell handler for the local player in Pvp. It first sends the cast to the server through the
 * battle manager. Only when the server call succeeds does the local SpellCardHandler resolution
 * run its effects.
 */
using Minonix.Client.Battle.Effects;
using Minonix.Client.Network;
using Motor.Protocol.Messages;

namespace Minonix.Client.Battle.Card.Handler.Spell
{
    public class NetworkPlayerSpellCardHandler : SpellCardHandler
    {
        private readonly IBattleManager _battleManager;

        public NetworkPlayerSpellCardHandler(IBattleField battleField, IEffectManager effectManager, IBattleManager battleManager) 
            : base(battleField, effectManager)
        {
            _battleManager = battleManager;
        }

        protected override void ProcessSpell(BaseCard card)
        {
            // During reconnect the cast is not sent again, and the effects resolve locally at
            // once.
            if (BattleField.Reconnect)
                base.ProcessSpell(card);
            else
            {
                // On failure the card returns to hand and is still resolved, so CardResolvedEvent
                // fires on both outcomes.
                _battleManager.CastEntity(card.GameCard.Id, 0, 0,
                    success => {
                        base.ProcessSpell(card);
                    },
                    fail => {
                        card.ReturnCardToHand();
                        ResolveCard(card);
                    });
            }
        }
    }
}
