/*
 * Supplies the opponent controller for PvP battles against a bot. It is a
 * NetworkAiPlayerController that uses the shared card manager and the bot timings from the PvP
 * settings, and it is displayed in the given opponent container.
 */
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Players.Factory;
using Minonix.Client.Core;

namespace Minonix.Client.Battle.Players.Factory
{
    public class PvpAiPlayerFactory : PlayerFactory
    {
        public PvpAiPlayerFactory(BaseBattleSettings battleSettings, CardManager cardManager) : base(battleSettings,
            cardManager)
        {
        }

        public override IPlayerController GetOpponentPlayerController(PlayerContainer opponentContainer)
        {
            var botTimings = App.Instance.Settings.PvpSettings.BotTimings;
            // When the app runs in debug mode, the timings are replaced with null before the
            // controller is created.
            if (App.Instance.IsDebug)
            {
                botTimings = null;
            }

            PlayerController opponentController = new NetworkAiPlayerController(
                CardManager,
                botTimings)
            {
                PlayerContainerView = opponentContainer
            };

            return opponentController;
        }
    }
}
