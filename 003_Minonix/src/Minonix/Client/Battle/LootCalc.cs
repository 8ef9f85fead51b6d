/*
 * Splits a mission's coin and card reward evenly across its waves, then pays it out as enemies
 * fall. _leftCoinsLoot holds the coins still unpaid for the current wave. Each GetGuardianLoot
 * call may take a random part of it. GetChampionLoot pays whatever remains plus the wave's cards,
 * then loads the next wave's coins. BattleGame.CurrentWave supplies the wave index for every
 * lookup.
 */
using Minonix.Client.Common.Models;
using UnityEngine;

namespace Minonix.Client.Battle
{
    public class LootCalc
    {
        public const float CoinsDropChance = 0.3f;
        public const float CoinsDropSpread = 0.3f;

        private MissionModel _mission;
        private BattleGame _battleGame;
        private Loot[] _missionLoot;
        private int _leftCoinsLoot;

        public LootCalc(MissionModel mission, BattleGame battleGame)
        {
            // A null mission leaves every field unset.
            if (mission == null)
            {
                return;
            }

            _mission = mission;
            _battleGame = battleGame;

            var wavesCount = mission.Waves.Count;
            _missionLoot = new Loot[wavesCount];

            // Waves must be non-empty, since integer division by zero throws. For example, 10
            // coins over 3 waves gives 3 per wave with 1 left over.
            var coins = mission.Coins / wavesCount;
            var leftCoins = mission.Coins % wavesCount;

            var cards = mission.UnitsCount + mission.SpellsCount + mission.ArtifactsCount;
            var cardsPerWave = cards / wavesCount;
            var leftCards = cards % wavesCount;

            var first = true;
            // The loop walks backward with the first flag, so only the last wave gets the
            // remainders, giving coins [3, 3, 4] in that example.
            for (int i = wavesCount - 1; i >= 0; i--)
            {

                _missionLoot[i] = new Loot
                {
                    Coins = coins + (first ? leftCoins : 0),
                    CardsCount = cardsPerWave + (first ? leftCards : 0)
                };

                first = false;
            }

            _leftCoinsLoot = _missionLoot[0].Coins;
        }

        private int _guardiansCount
        {
            get
            {
                var currentWave = _battleGame.CurrentWave;
                return _mission.Waves[currentWave].Units.Count;
            }
        }

        public Loot GetGuardianLoot()
        {
            var coins = 0;

            if (_leftCoinsLoot > 0)
            {
                var currentWave = _battleGame.CurrentWave;
                // A drop happens with about a 30% chance.
                var drops = Random.Range(0.0f, 1.0f) <= CoinsDropChance;

                if (drops)
                {
                    // For example, 10 wave coins and 4 guardians give average 2.5, spread 0.75 and
                    // round 1.75. If 1.75 or fewer coins remain, all are paid. If up to 3.5
                    // remain, 2 are paid. Otherwise a random value between 1.75 and 3.25 is
                    // rounded, paying 2 or 3.
                    var average = (float)_missionLoot[currentWave].Coins / (float)_guardiansCount;
                    var spread = average * CoinsDropSpread;
                    var round = average - spread;

                    if (_leftCoinsLoot <= round)
                    {
                        coins = _leftCoinsLoot;
                    }
                    else if (_leftCoinsLoot <= round * 2.0f)
                    {
                        coins = Mathf.RoundToInt(round);
                    }
                    else
                    {
                        var modifier = Random.Range(-spread, spread);
                        coins = Mathf.RoundToInt(average + modifier);
                    }

                    // A drop always pays at least one coin and never more than remain.
                    coins = Mathf.Clamp(coins, 1, _leftCoinsLoot);
                }

                _leftCoinsLoot -= coins;
            }

            return new Loot
            {
                Coins = coins,
                CardsCount = 0
            };
        }

        public Loot GetChampionLoot()
        {
            var currentWave = _battleGame.CurrentWave;

            var loot = new Loot
            {
                Coins = _leftCoinsLoot,
                CardsCount = _missionLoot[currentWave].CardsCount
            };

            // The budget is refilled only when a next wave exists.
            if (currentWave < _missionLoot.Length - 1)
            {
                _leftCoinsLoot = _missionLoot[currentWave + 1].Coins;
            }

            return loot;
        }
    }
}
