/*
 * Plain value object that carries the reward id, league, rank, damage, reward item, respawn time
 * and active flag from ShowDefeatBossRewardPopupCommand to DefeatBossRewardView.
 */
using Minonix.Client.Gui.Services;
using Motor.Protocol.Messages;
using Motor.Shared;
using System;

namespace Minonix.Client.Gui.Views.WorldBoss.DefeatBossReward.Domain
{
    public sealed class DefeatBossData : IValueObject
    {
        public string Name { get; set; }

        public bool IsDebug { get; set; }

        public ObjectId Id { get; set; }

        public int LeagueId { get; set; }

        public int Damage { get; set; }

        public int Rank { get; set; }

        public GameItem Reward { get; set; }

        public DateTime RespawnTime { get; set; }

        /// <summary>
        /// When true, the view keeps the respawn timer hidden.
        /// </summary>
        public bool ActiveBoss { get; set; }
    }
}
