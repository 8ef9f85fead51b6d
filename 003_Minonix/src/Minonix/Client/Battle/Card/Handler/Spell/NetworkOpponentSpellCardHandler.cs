/*
 * Spell handler for the opponent side in Pvp battles. It stores the battle manager but otherwise
 * inherits SpellCardHandler's usability check and effect resolution unchanged.
 */
using Minonix.Client.Battle.Effects;
using Minonix.Client.Network;

namespace Minonix.Client.Battle.Card.Handler.Spell
{
    public class NetworkOpponentSpellCardHandler : SpellCardHandler
    {
        private readonly IBattleManager _battleManager;

        public NetworkOpponentSpellCardHandler(IBattleField battleField, IEffectManager effectManager, IBattleManager battleManager) 
            : base(battleField, effectManager)
        {
            _battleManager = battleManager;
        }
    }
}
