/*
 * Picks the preparation strategy for a battle from its settings. The constructor maps each
 * supported battle type to a creator method, and CreateBattlePreparator looks up the settings'
 * BattleType there and calls the matching creator. Every preparator receives the same BattleGame
 * and BattleGameModel.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Game.Preparators;
using Minonix.Client.Battle.Settings;

namespace Minonix.Client.Battle.Game
{
    public class BattlePreparatorFactory
    {
        private Dictionary<BattleType, Func<BaseBattleSettings, BattlePreparator>> _battlePreparatros;

        private BattleGame _battleGame;
        private BattleGameModel _battleGameModel;

        public BattlePreparatorFactory(BattleGame battleGame, BattleGameModel model)
        {
            _battleGame = battleGame;
            _battleGameModel = model;
            _battlePreparatros = new Dictionary<BattleType, Func<BaseBattleSettings, BattlePreparator>>
            {
                {BattleType.Campaign, CreateCampaignPreparator},
                {BattleType.ClanBoss, CreateClanBossPreparator},
                {BattleType.PvpAi, CreatePvpAiPreparator},
                {BattleType.Pvp, CreatePvpPreparator},
            };
        }

        /// <summary>
        /// A battle type missing from the map makes the dictionary lookup throw
        /// KeyNotFoundException.
        /// </summary>
        public BattlePreparator CreateBattlePreparator(BaseBattleSettings baseBattleSettings)
        {
            var battleType = baseBattleSettings.BattleType;
            return _battlePreparatros[battleType](baseBattleSettings);
        }

        /// <summary>
        /// Settings of another class fail the as cast, and the ordinary Pvp preparator is returned.
        /// </summary>
        private BattlePreparator CreatePvpPreparator(BaseBattleSettings baseBattleSettings)
        {
            var pvpBattleSettings = baseBattleSettings as PvpBattleSettings;
            if (pvpBattleSettings != null && pvpBattleSettings.Reconnect)
            {
                return new PvpReconnectBattlePreparator(_battleGame, _battleGameModel);
            }
            return new PvpBattlePreparator(_battleGame, _battleGameModel);
        }

        /// <summary>
        /// Reconnecting PvpAi battles share the Pvp reconnect preparator. A failed cast or a false
        /// Reconnect flag gives the ordinary PvpAi preparator.
        /// </summary>
        private BattlePreparator CreatePvpAiPreparator(BaseBattleSettings baseBattleSettings) 
        {
            var pvpBattleSettings = baseBattleSettings as PvpAiBattleSettings;
            if (pvpBattleSettings != null && pvpBattleSettings.Reconnect)
            {
                return new PvpReconnectBattlePreparator(_battleGame, _battleGameModel);
            }
            return new PvpAiBattlePreparator(_battleGame, _battleGameModel);
        }

        private BattlePreparator CreateCampaignPreparator(BaseBattleSettings baseBattleSettings)
        {
            // The settings are ignored, and only the game and model are passed on.
            return new CampaignBattlePreparator(_battleGame, _battleGameModel);
        }

        private BattlePreparator CreateClanBossPreparator(BaseBattleSettings baseBattleSettings)
        {
            return new ClanBossBattlePreparator(_battleGame, _battleGameModel);
        }

    }
}
