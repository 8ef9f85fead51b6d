/*
 * Card set for a computer player. It holds the regular champion and unit/spell arrays plus the
 * AISettings that AI controllers read in OnInit, where null settings fall back to defaults.
 */
using Minonix.Client.Common.Models;
using Motor.Model;

namespace Minonix.Client.Battle.Players.Domain
{
    public class AiPlayerCards: PlayerCards
    {
        public AiPlayerCards(GameChampion champion, GameUnit[] deckUnits, GameSpell[] deckSpells, GameUnit[] handUnits, GameSpell[] handSpells, GameUnit[] fieldUnits, AISettings aiSettings) : base(champion, deckUnits, deckSpells, handUnits, handSpells, fieldUnits)
        {
            AiSettings = aiSettings;
        }

        public AISettings AiSettings { get; private set; }
    }
}
