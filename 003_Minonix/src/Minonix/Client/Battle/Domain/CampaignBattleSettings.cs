using Minonix.Client.Battle.Models;
using Minonix.Client.Common.Models;
using Motor.Model;
using Motor.Model.Bot;

namespace Minonix.Client.Battle.Domain
{
    /// <summary>
    /// Story mission against the bot of the mission's first wave.
    /// </summary>
    public class CampaignBattleSettings : BaseBattleSettings
    {
        public CampaignBattleSettings(Player player, Player opponent, string battleBackground, AISettings aiSettings,
                BotBehavior botBehavior, MissionModel currentMission, bool isTutorial) :
            base(BattleType.Campaign, player, opponent, battleBackground)
        {
            AISettings = aiSettings;
            BotBehavior = botBehavior;
            CurrentMission = currentMission;
            IsTutorial = isTutorial;
        }

        public AISettings AISettings { get; private set; }

        public BotBehavior BotBehavior { get; private set; }

        public MissionModel CurrentMission { get; private set; }

        public bool IsTutorial { get; private set; }
    }
}
