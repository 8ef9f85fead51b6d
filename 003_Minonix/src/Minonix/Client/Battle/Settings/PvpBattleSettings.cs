/*
 * Battle settings for a PvP match. They add the seed, turn, opponent and reconnect data, a default
 * timer of 40, and a timer that is always on. The constructor sorts both players' units and spells
 * by Id.
 */
using System;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common.Models;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Settings
{
    public class PvpBattleSettings : BaseBattleSettings
    {
        public PvpBattleSettings(Models.Player player, Models.Player opponent, string battleBackground) :
            base(Domain.BattleType.Pvp, player, opponent, battleBackground)
        {
            DefaultTimer = 40;

            // The sort is in place and ascending by Id, so the caller's Player objects are
            // reordered as well.
            player.Units.Sort((unit1, unit2) => unit1.Id.CompareTo(unit2.Id));
            player.Spells.Sort((spell1, spell2) => spell1.Id.CompareTo(spell2.Id));
            opponent.Units.Sort((unit1, unit2) => unit1.Id.CompareTo(unit2.Id));
            opponent.Spells.Sort((spell1, spell2) => spell1.Id.CompareTo(spell2.Id));
        }

        public int Seed { get; set; }

        public bool YourTurn { get; set; }

        public float DefaultTimer { get; set; }

        public int OpponentScore { get; set; }

        public string OpponentName { get; set; }

        public bool Reconnect { get; set; }

        /// <summary>
        /// Always true here, so the PvP timer cannot be turned off through this setting.
        /// </summary>
        public override bool IsTimerEnabled
        {
            get { return true; }
        }
    }
}
