/*
 * Builds cards for a clan boss battle. The player's side follows the same steps as the campaign
 * factory: deck ids are resolved to owned cards, one random deck unit is placed in field slot 1,
 * and up to two random cards are drawn into discard lists. The boss side carries only the boss
 * champion, with every card list and the AI settings left null. No statistics events are
 * dispatched.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Core;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;

namespace Minonix.Client.Battle.Players.Factory.Cards
{
    public class ClanBossCardsFactory : CardsFactory
    {
        protected readonly ClanBossBattleSettings ClanBossSettings;

        public ClanBossCardsFactory(IApp app, SendStatisticEventSignal sendStatisticEventSignal) : base(app, sendStatisticEventSignal)
        {
            // Null when the battle settings are not clan boss settings; GetOpponentPlayerCards
            // reads it without a check.
            ClanBossSettings = app.BattleSettings as ClanBossBattleSettings;
        }

        protected override PlayerCards GetPlayerCards()
        {
            Common.Models.GameChampion playerChampion = null;
            var units = new List<Common.Models.GameUnit>();
            var spells = new List<Common.Models.GameSpell>();
            var fieldUnits = new Common.Models.GameUnit[2];
            var playerDiscardedUnits = new List<Common.Models.GameUnit>();
            var playerDiscardedSpells = new List<Common.Models.GameSpell>();
   
            playerChampion = App.PlayerChampion;
            // The index is chosen over all deck slots, including empty ones, so the field unit may
            // be null.
            var pumpkinIndex = BattleRandom.Instance.Next(0, playerChampion.UserChampion.Deck.Units.Count);

            for (var i = 0; i < playerChampion.UserChampion.Deck.Units.Count; i++)
            {
                var unitId = playerChampion.UserChampion.Deck.Units[i];
                var unit = unitId == Motor.Shared.ObjectId.Empty ? null : App.UserInfo.Units[unitId];
                
                // The chosen unit is held back from the deck list and placed only in field slot 1.
                if (i == pumpkinIndex)
                {
                    fieldUnits[0] = null;
                    fieldUnits[1] = unit;
                }
                else if (unit != null)
                {
                    units.Add(unit);
                }
                
            }

            for (var i = 0; i < playerChampion.UserChampion.Deck.Spells.Count; i++)
            {
                var spellId = playerChampion.UserChampion.Deck.Spells[i];
                var spell = spellId == Motor.Shared.ObjectId.Empty ? null : App.UserInfo.Spells[spellId];

                if (spell != null)
                {
                    spells.Add(spell);
                }
            }
            
            // Up to two cards leave the deck pool, or fewer when the pool holds fewer cards.
            var pumpkinsCount = 2;
            while (pumpkinsCount > 0 && (spells.Count > 0 || units.Count > 0))
            {
                // Units take the indices below units.Count and spells take the rest. With 4 units
                // and 1 spell, an index of 4 selects spells[0].
                var i = BattleRandom.Instance.Next(0, units.Count + spells.Count);
                if (i < units.Count)
                {
                    playerDiscardedUnits.Add(units[i]);
                    units.RemoveAt(i);
                    pumpkinsCount--;
                }
                else
                {
                    var spellIndex = i - units.Count;
                    playerDiscardedSpells.Add(spells[spellIndex]);
                    spells.RemoveAt(spellIndex);
                    pumpkinsCount--;
                }
            }

            // The discard arrays fill the same constructor arguments that the other factories use
            // for their pumpkin lists.
            var playerCards = new PlayerCards(playerChampion, units.ToArray(), spells.ToArray(), playerDiscardedUnits.ToArray(), playerDiscardedSpells.ToArray(), fieldUnits);
            SendStatistics(playerCards);

            return playerCards;
        }

        protected override PlayerCards GetOpponentPlayerCards()
        {
            var boss = ClanBossSettings.Opponent;

            // Only the champion is set; the units, spells, discards, field units and AI settings
            // are all passed as null.
            return new AiPlayerCards(boss.Champion, null, null, null, null, null, null);
        }

        private void SendStatistics(PlayerCards playerCards)
        {
            
        }
    }
}
