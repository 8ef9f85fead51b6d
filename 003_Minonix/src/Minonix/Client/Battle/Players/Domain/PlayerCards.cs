/*
 * Holds a player's battle setup: a champion, unit and spell arrays for the deck and the hand, and
 * units already on the field. The constructor stores the given array references as they are, and
 * only it sets the properties.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Battle.Players.Domain
{
    public class PlayerCards
    {
        public PlayerCards(GameChampion champion, GameUnit[] deckUnits, GameSpell[] deckSpells, GameUnit[] handUnits, GameSpell[] handSpells, GameUnit[] fieldUnits)
        {
            Champion = champion;
            DeckUnits = deckUnits;
            DeckSpells = deckSpells;
            HandUnits = handUnits;
            HandSpells = handSpells;
            FieldUnits = fieldUnits;
        }
        public GameChampion Champion { get; private set; }
        
        public GameUnit[] DeckUnits { get; private set; }

        public GameSpell[] DeckSpells { get; private set; }

        public GameUnit[] HandUnits { get; private set; }

        public GameSpell[] HandSpells { get; private set; }

        public GameUnit[] FieldUnits { get; private set; }
    }
}
