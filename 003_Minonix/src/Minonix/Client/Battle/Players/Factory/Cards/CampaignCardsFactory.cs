/*
 * Builds the card sets for a campaign battle. The local player's side comes from the champion's
 * saved deck, and the AI opponent's side comes from the current mission's first wave.
 * GetPlayerCards turns deck ids into owned units and spells, puts one randomly chosen deck unit
 * into the second field slot, moves up to two more random cards into separate pumpkin lists, and
 * then reports the opening layout to statistics. GetOpponentPlayerCards filters the opponent's
 * units and spells by the position the wave gives each id, and bundles the wave's AI settings with
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Core;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Players.Factory.Cards
{
    public class CampaignCardsFactory : CardsFactory
    {
        protected readonly CampaignBattleSettings CampaignSettings;

        public CampaignCardsFactory(IApp app, SendStatisticEventSignal sendStatisticEventSignal) : base(app, sendStatisticEventSignal)
        {
            // The as cast leaves this null when the current battle settings are of another type;
            // SendStatistics checks for that, while GetOpponentPlayerCards reads it directly.
            CampaignSettings = app.BattleSettings as CampaignBattleSettings;
        }

        protected override PlayerCards GetPlayerCards()
        {
            Common.Models.GameChampion playerChampion = null;
            var units = new List<Common.Models.GameUnit>();
            var spells = new List<Common.Models.GameSpell>();
            var fieldUnits = new Common.Models.GameUnit[2];
            var pumpKins = new List<Common.Models.GameUnit>();
            var pumpKinsSpells = new List<Common.Models.GameSpell>();
            
            playerChampion = App.PlayerChampion;
            // Picks the deck slot whose unit starts on the field. The bound is the slot count, so
            // an empty slot can be chosen, and then the field slot stays null.
            var pumpkinIndex = BattleRandom.Instance.Next(0, playerChampion.UserChampion.Deck.Units.Count);

            for (var i = 0; i < playerChampion.UserChampion.Deck.Units.Count; i++)
            {
                var unitId = playerChampion.UserChampion.Deck.Units[i];
                // An empty id marks an unfilled deck slot; any other id is looked up in the user's
                // owned units.
                var unit = unitId == ObjectId.Empty ? null : App.UserInfo.Units[unitId];
                
                // The chosen slot's unit goes only to field slot 1 and is kept out of the deck
                // list; field slot 0 is always left empty.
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
                var spell = spellId == ObjectId.Empty ? null : App.UserInfo.Spells[spellId];

                if (spell != null)
                {
                    spells.Add(spell);
                }
            }
            
            // Draws up to two cards from the combined pool of remaining units and spells. The loop
            // also ends when both lists are empty, so a pool of one card yields a single pumpkin.
            var countPumpkins = 2;
            while (countPumpkins > 0 && (spells.Count > 0 || units.Count > 0))
            {
                // One index spans both lists, units first. With 3 units and 2 spells the call is
                // Next(0, 5), and a result of 3 falls past the units and selects spells[0].
                var i = BattleRandom.Instance.Next(0, units.Count + spells.Count);
                if (i < units.Count)
                {
                    pumpKins.Add(units[i]);
                    units.RemoveAt(i);
                    countPumpkins--;
                }
                else
                {
                    var spellIndex = i - units.Count;
                    pumpKinsSpells.Add(spells[spellIndex]);
                    spells.RemoveAt(spellIndex);
                    countPumpkins--;
                }
            }
            // The deck arrays hold only what remains after the draws, so the drawn cards appear
            // only in the pumpkin arrays.
            var playerCards = new PlayerCards(playerChampion, units.ToArray(), spells.ToArray(), pumpKins.ToArray(), pumpKinsSpells.ToArray(), fieldUnits);
            SendStatistics(playerCards);

            return playerCards;
        }

        protected override PlayerCards GetOpponentPlayerCards()
        {
            var currentMission = CampaignSettings.CurrentMission;
            Common.Models.GameUnit[] opponentUnits = null;
            Common.Models.GameSpell[] opponentSpells = null;
            Common.Models.GameUnit[] opponentDiscardedUnits = null;
            Common.Models.GameSpell[] opponentDiscardedSpells = null;
            Common.Models.GameUnit[] opponentFieldUnits = null;
            // Only the first wave of the mission is read here.
            var waveIndex = 0;

            // Without a current mission no opponent cards are built, and null goes back through
            // GetCards.
            if (currentMission == null)
            {
                return null;
            }
            var wave = currentMission.Waves[waveIndex];
            var opponent = CampaignSettings.Opponent;
            
            // A card lands in a list when the wave has an entry with its id at that position. If
            // the wave lists the same id at several positions, the card appears in each matching
            // list.
            opponentUnits = GetUnits(UnitPosition.Deck, opponent.Units, wave.Units);
            opponentSpells = GetSpell(SpellPosition.Deck, opponent.Spells, wave.Spells);
            opponentDiscardedUnits = GetUnits(UnitPosition.Discard, opponent.Units, wave.Units);
            opponentDiscardedSpells = GetSpell(SpellPosition.Discard, opponent.Spells, wave.Spells);
            // The opponent gets three field slots, unlike the player's two, filled bottom, middle
            // and top.
            opponentFieldUnits = new Common.Models.GameUnit[3];
            opponentFieldUnits[0] = GetUnit(UnitPosition.Bottom, opponent.Units, wave.Units);
            opponentFieldUnits[1] = GetUnit(UnitPosition.Middle, opponent.Units, wave.Units);
            opponentFieldUnits[2] = GetUnit(UnitPosition.Top, opponent.Units, wave.Units);

            // Missing AI settings are only logged; the null value is still passed on to
            // AiPlayerCards.
            if (wave.AISettings == null)
                LogService.Warning(this, LogType.Game, "Ai settings is null in wave number {0}", waveIndex);
            
            var aISettings = wave.AISettings;
            
            return new AiPlayerCards(opponent.Champion, opponentUnits, opponentSpells, opponentDiscardedUnits, opponentDiscardedSpells, opponentFieldUnits, aISettings);
        }

        /// <summary>
        /// Returns the first of the opponent's units, in the opponent list's order, that the wave
        /// places at this position, or null when none matches.
        /// </summary>
        private Common.Models.GameUnit GetUnit(UnitPosition unitPosition, List<Common.Models.GameUnit> units, List<EnemyUnit> waveUnits)
        {
            return units.FirstOrDefault(gameUnit => waveUnits.Any(enemyUnit => enemyUnit.Id == gameUnit.Id && enemyUnit.Position == unitPosition));
        }

        /// <summary>
        /// Same match as GetUnit, but keeps every matching unit, in the opponent list's order.
        /// </summary>
        private Common.Models.GameUnit[] GetUnits(UnitPosition unitPosition, List<Common.Models.GameUnit> units, List<EnemyUnit> waveUnits)
        {
            return units.Where(gameUnit => waveUnits.Any(enemyUnit => enemyUnit.Id == gameUnit.Id && enemyUnit.Position == unitPosition)).ToArray();
        }

        /// <summary>
        /// Spell counterpart of GetUnits, matching on id and spell position.
        /// </summary>
        private Common.Models.GameSpell[] GetSpell(SpellPosition spellPosition, List<Common.Models.GameSpell> spells, List<EnemySpell> waveSpells)
        {
            return spells.Where(spell => waveSpells.Any(enemySpell => enemySpell.Id == spell.Id && enemySpell.Position == spellPosition)).ToArray();
        }

        private void SendStatistics(PlayerCards playerCards)
        {
            // Reports only in campaign battles, and only once the base tutorial is completed.
            if (CampaignSettings != null && App.UserInfo.BaseTutorialCompleted)
            {
                // Sends one StartLevelGuardians event per field slot. An empty slot, such as slot
                // 0, still sends an event that carries only the mission index.
                for (var i = 0; i < playerCards.FieldUnits.Length; i++)
                {
                    if (playerCards.FieldUnits[i] != null)
                        SendStatisticEventSignal.Dispatch(StatisticsEventType.StartLevelGuardians, App.Settings.CampaignSettings.GetMissionIndex(CampaignSettings.CurrentMission.MissionId), playerCards.FieldUnits[i].Identifier, playerCards.FieldUnits[i].EvolveIndex);
                    else
                        SendStatisticEventSignal.Dispatch(StatisticsEventType.StartLevelGuardians,App.Settings.CampaignSettings.GetMissionIndex(CampaignSettings.CurrentMission.MissionId));
                }
                // Sends one StartLevelSpells event per spell left in the deck, after the draw has
                // removed its picks.
                for (var i = 0; i < playerCards.DeckSpells.Length; i++)
                {
                    if (playerCards.DeckSpells[i] != null)
                        SendStatisticEventSignal.Dispatch(StatisticsEventType.StartLevelSpells, App.Settings.CampaignSettings.GetMissionIndex(CampaignSettings.CurrentMission.MissionId), playerCards.DeckSpells[i].Identifier);
                    else
                        SendStatisticEventSignal.Dispatch(StatisticsEventType.StartLevelSpells, App.Settings.CampaignSettings.GetMissionIndex(CampaignSettings.CurrentMission.MissionId));
                }
            }
        }
    }
}
