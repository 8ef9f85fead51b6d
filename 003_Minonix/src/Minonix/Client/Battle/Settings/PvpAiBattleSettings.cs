using Minonix.Client.Battle.Domain;
using Motor.Model.Bot;

namespace Minonix.Client.Battle.Settings
{
    /// <summary>
    /// Player-versus-player settings whose opponent turned out to be a bot, played by the client
    /// with the given behavior.
    /// </summary>
    public class PvpAiBattleSettings : PvpBattleSettings
    {
        public PvpAiBattleSettings(PvpBattleSettings settings, BotBehavior botBehavior) :
            base(settings.Player, settings.Opponent, settings.BattleBackground)
        {
            BattleType = BattleType.PvpAi;
            BotBehavior = botBehavior;
            Seed = settings.Seed;
            YourTurn = settings.YourTurn;
            DefaultTimer = settings.DefaultTimer;
            OpponentScore = settings.OpponentScore;
            OpponentName = settings.OpponentName;
            Reconnect = settings.Reconnect;
        }

        public BotBehavior BotBehavior { get; private set; }

        public override bool IsBot
        {
            get { return true; }
        }
    }
}
