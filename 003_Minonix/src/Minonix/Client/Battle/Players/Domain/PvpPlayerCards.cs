/*
 * Card set for PvP players that adds nothing to PlayerCards; AI controllers given one use their
 * default settings.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Battle.Players.Domain
{
    public class PvpPlayerCards: PlayerCards
    {
        public PvpPlayerCards(GameChampion champion, GameUnit[] deckUnits, GameSpell[] deckSpells, GameUnit[] handUnits, GameSpell[] handSpells, GameUnit[] fieldUnits) : base(champion, deckUnits, deckSpells, handUnits, handSpells, fieldUnits)
        {
        }
    }
}
