/*
 * Builds cards for a PvP battle, where both sides come from the battle settings' player records
 * rather than the local user's saved deck. Each side goes through PreparePvpPlayerCards with its
 * own Player. One random unit goes to field slot 1, up to two random cards move to pumpkin lists,
 * and the rest form the deck. Unlike the campaign factory, it dispatches no statistics events.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Statistics.Signals;

namespace Minonix.Client.Battle.Players.Factory.Cards
{
    public class PvpCardsFactory : CardsFactory
    {

        protected readonly PvpBattleSettings PvpBattleSettings;

        public PvpCardsFactory(IApp app, SendStatisticEventSignal sendStatisticEventSignal) : base(app, sendStatisticEventSignal)
        {
            // Null when the settings are not PvP settings; both card builders read it without a
            // check.
            PvpBattleSettings = app.BattleSettings as PvpBattleSettings;
        }

        protected override PlayerCards GetPlayerCards()
        {
            PlayerCards playerCards = PreparePvpPlayerCards(PvpBattleSettings.Player);

            return playerCards;
        }

        protected override PlayerCards GetOpponentPlayerCards()
        {
            PlayerCards opponentPlayerCards = PreparePvpPlayerCards(PvpBattleSettings.Opponent);

            return opponentPlayerCards;
        }

        /// <summary>
        /// Copies entries from the Player's lists into new lists, so the removals during the draw
        /// leave the Player's own lists untouched.
        /// </summary>
        private PlayerCards PreparePvpPlayerCards(Player player)
        {
            var units = new List<GameUnit>();
            var spells = new List<GameSpell>();
            var fieldUnits = new GameUnit[2];
            var pumpkins = new List<GameUnit>();
            var pumpkinsSpells = new List<GameSpell>();

            List<GameUnit> playerUnits = player.Units;
            List<GameSpell> playerSpells = player.Spells;

            // The index is chosen over every entry of the list, so a null entry can become the
            // field unit.
            int pumpkinIndex = BattleRandom.Instance.Next(0, playerUnits.Count);

            for (int i = 0; i < playerUnits.Count; i++)
            {
                GameUnit unit = playerUnits[i];

                // Null entries elsewhere are skipped; the chosen entry goes only to field slot 1.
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

            for (var i = 0; i < playerSpells.Count; i++)
            {
                GameSpell spell = playerSpells[i];

                if (spell != null)
                {
                    spells.Add(spell);
                }
            }

            // Draws at most two cards, and stops early once both lists are empty.
            var countPumpkins = 2;
            while (countPumpkins > 0 && (spells.Count > 0 || units.Count > 0))
            {
                // With 2 units and 3 spells the call is Next(0, 5); a result of 1 takes units[1],
                // and a result of 4 takes spells[2].
                var i = BattleRandom.Instance.Next(0, units.Count + spells.Count);
                if (i < units.Count)
                {
                    pumpkins.Add(units[i]);
                    units.RemoveAt(i);
                    countPumpkins--;
                }
                else
                {
                    var spellIndex = i - units.Count;
                    pumpkinsSpells.Add(spells[spellIndex]);
                    spells.RemoveAt(spellIndex);
                    countPumpkins--;
                }
            }


            // Both sides get a PvpPlayerCards, built the same way.
            return new PvpPlayerCards(player.Champion, units.ToArray(), spells.ToArray(), pumpkins.ToArray(), pumpkinsSpells.ToArray(), fieldUnits);
        }
    }
}
