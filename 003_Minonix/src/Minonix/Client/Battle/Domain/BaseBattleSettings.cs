using Minonix.Client.Battle.Models;

namespace Minonix.Client.Battle.Domain
{
    /// <summary>
    /// What every battle needs: its type, both players and the background to load.
    /// </summary>
    public abstract class BaseBattleSettings
    {
        protected BaseBattleSettings(BattleType battleType, Player player, Player opponent, string battleBackground)
        {
            BattleType = battleType;
            Player = player;
            Opponent = opponent;
            BattleBackground = battleBackground;
        }

        public BattleType BattleType { get; protected set; }

        public Player Player { get; private set; }

        public Player Opponent { get; private set; }

        public string BattleBackground { get; private set; }

        /// <summary>
        /// Only battles against a bot that stands in for a player say true.
        /// </summary>
        public virtual bool IsBot
        {
            get { return false; }
        }

        /// <summary>
        /// Battles have no turn timer unless their settings turn it on.
        /// </summary>
        public virtual bool IsTimerEnabled
        {
            get { return false; }
        }
    }
}
