/*
 * Builds the starting cards for both sides of the PvP tutorial battle. The player's side is built
 * from the player's own units. The opponent's side ignores its player units and is built entirely
 * from the tutorial bot units in the PvP settings, converted into game units by their position.
 * Both paths end in a PvpPlayerCards made of the remaining pool, the pool spells, the hand units
 * and spells, and the field array.
 */
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players.Domain;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Statistics.Signals;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;
using System.Collections.Generic;
using System.Linq;

namespace Minonix.Client.Battle.Players.Factory.Cards
{
    public class TutorialPvpCardsFactory : PvpCardsFactory
    {
        public TutorialPvpCardsFactory(IApp app, SendStatisticEventSignal sendStatisticEventSignal) :
            base(app, sendStatisticEventSignal)
        {
        }

        protected override PlayerCards GetPlayerCards()
        {
            return PreparePvpTutorialCards(PvpBattleSettings.Player);
        }

        protected override PlayerCards GetOpponentPlayerCards()
        {
            return PreparePvpTutorialCards(PvpBattleSettings.Opponent, true);
        }

        private PlayerCards PreparePvpTutorialCards(Player player, bool isOpponent = false)
        {
            List<GameUnit> pool = new List<GameUnit>();
            List<GameSpell> poolSpells = new List<GameSpell>();

            GameUnit[] field = null;
            List<GameUnit> melees = new List<GameUnit>();
            List<GameSpell> spells = new List<GameSpell>();

            var playerUnits = player.Units;
            if (isOpponent)
            {
                // The opponent field has three slots in the fixed order bottom, middle, top, and a
                // position with no bot unit leaves its slot null. Hand-position units become
                // melees and deck-position units become the pool.
                var battleUnits = App.Settings.PvpSettings.TutorialBotUnits;
                field = new GameUnit[3];
                field[0] = GetUnit(UnitPosition.Bottom, battleUnits);
                field[1] = GetUnit(UnitPosition.Middle, battleUnits);
                field[2] = GetUnit(UnitPosition.Top, battleUnits);

                melees = GetUnits(UnitPosition.Hand, battleUnits); //1
                pool = GetUnits(UnitPosition.Deck, battleUnits); //0
            }
            else
            {
                // The player field has two slots: the ranged unit goes to slot 1 and slot 0 stays
                // null.
                field = new GameUnit[2];
                //units
                var rangedBaseId =
                    App.Settings.PvpSettings.TutorialPlayerUnits != null &&
                    App.Settings.PvpSettings.TutorialPlayerUnits.Count != 0
                        ? App.Settings.PvpSettings.TutorialPlayerUnits[0].BaseId
                        : playerUnits[0].BaseId;

                for (var i = 0; i < playerUnits.Count; i++)
                {
                    var gameUnit = playerUnits[i];
                    if (gameUnit == null)
                    {
                        continue;
                    }

                    // Every unit with that base id is put on the field, each one overwriting slot
                    // 1. All other non-null units go to the pool.
                    if (gameUnit.BaseId == rangedBaseId)
                    {
                        field[0] = null;
                        field[1] = gameUnit;
                    }
                    else
                    {
                        pool.Add(gameUnit);
                    }
                }

                // Draws up to two cards into the hand at random and stops early once both pools
                // are empty. For example, with 3 pool units and no spells, Next(0, 3) returns 0 to
                // 2 and that unit moves from the pool to melees.
                var meleesIndex = 2;
                while (meleesIndex > 0 && (poolSpells.Count > 0 || pool.Count > 0))
                {
                    var meleesRandomIndex =
                        BattleRandom.Instance.Next(0, pool.Count + poolSpells.Count);

                    // One random index spans both lists: values below pool.Count pick a unit, and
                    // higher values pick the spell at the offset past the units.
                    if (meleesRandomIndex < pool.Count)
                    {
                        melees.Add(pool[meleesRandomIndex]);
                        pool.RemoveAt(meleesRandomIndex);
                        meleesIndex -= 1;
                    }
                    else
                    {
                        var index = meleesRandomIndex - pool.Count;
                        spells.Add(poolSpells[index]);
                        poolSpells.RemoveAt(index);
                        meleesIndex -= 1;
                    }
                }
            }

            // Cards drawn into the hand were removed from pool and poolSpells, so no card appears
            // both in the hand and in the remaining pool.
            PlayerCards cards = new PvpPlayerCards(player.Champion, pool.ToArray(), poolSpells.ToArray(),
                melees.ToArray(), spells.ToArray(), field);

            return cards;
        }

        /// <summary>
        /// Returns the first bot unit at the position, converted through the game factory, or null
        /// if no unit sits there.
        /// </summary>
        private GameUnit GetUnit(UnitPosition unitPosition, List<EnemyUnit> waveUnits)
        {
            var waveUnit = waveUnits.FirstOrDefault(unit => unit.Position == unitPosition);
            return waveUnit != null ? App.GameFactory.CreateGameUnit(waveUnit) : null;
        }

        /// <summary>
        /// Converts every bot unit at the position, in settings order, and returns an empty list
        /// when none match.
        /// </summary>
        private List<GameUnit> GetUnits(UnitPosition unitPosition, List<EnemyUnit> waveUnits)
        {
            var units = waveUnits.Where(enemyUnit => enemyUnit.Position == unitPosition).ToArray();
            var gameUnits = new List<GameUnit>();
            for (int i = 0; i < units.Length; i++)
            {
                gameUnits.Add(App.GameFactory.CreateGameUnit(units[i]));
            }

            return gameUnits;
        }
    }
}
