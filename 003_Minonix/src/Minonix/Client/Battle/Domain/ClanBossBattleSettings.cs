using Minonix.Client.Battle.Models;

namespace Minonix.Client.Battle.Domain
{
    /// <summary>
    /// Clan boss fight; CurrentHealth is the boss HP at the start, so the damage dealt is measured
    /// from it.
    /// </summary>
    public class ClanBossBattleSettings : BaseBattleSettings
    {
        public ClanBossBattleSettings(Player player, Player opponent, string battleBackground, int currentHealth) :
            base(BattleType.ClanBoss, player, opponent, battleBackground)
        {
            CurrentHealth = currentHealth;
            // The same turn time as a player-versus-player battle.
            Timer = 40;
        }

        public int CurrentHealth { get; private set; }

        public float Timer { get; set; }

        public override bool IsTimerEnabled
        {
            get { return true; }
        }
    }
}
