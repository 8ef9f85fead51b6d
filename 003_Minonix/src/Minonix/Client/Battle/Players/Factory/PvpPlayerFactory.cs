/*
 * Supplies both controllers for a networked PvP battle. The local player gets a
 * NetworkPlayerController that receives the stone board input and board controller. The opponent
 * gets a NetworkOpponentController built with the card and effect managers. Each controller is
 * attached to its own container view through PlayerContainerView.
 */
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Players.Factory;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;

namespace Minonix.Client.Battle.Players.Factory
{
    public class PvpPlayerFactory : PlayerFactory
    {
        public PvpPlayerFactory(BaseBattleSettings battleSettings, CardManager cardManager) : base(battleSettings,
            cardManager)
        {
        }

        public override IPlayerController GetPlayerController(IInputController stoneBoardInput,
            IStoneBoardController stoneBoardController, PlayerContainer playerContainer)
        {
            // Only this side's controller is given the stone board input and board controller.
            PlayerController playerController = new NetworkPlayerController(CardManager, stoneBoardInput,
                stoneBoardController)
            {
                PlayerContainerView = playerContainer
            };

            return playerController;
        }

        public override IPlayerController GetOpponentPlayerController(PlayerContainer opponentContainer)
        {
            // The opponent controller takes the factory's EffectManager in place of any board
            // input.
            PlayerController opponentController = new NetworkOpponentController(CardManager, EffectManager)
            {
                PlayerContainerView = opponentContainer
            };

            return opponentController;
        }
    }
}
