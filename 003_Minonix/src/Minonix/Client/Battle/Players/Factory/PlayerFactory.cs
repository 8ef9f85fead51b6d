/*
 * Creates the controllers that drive each side of a battle. The local player gets a manual
 * controller tied to the stone board input and controller, and the opponent gets an AI controller.
 * Both share the factory's CardManager and are bound to the player container view they are given.
 */
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;

namespace Minonix.Client.Battle.Players.Factory
{
    public class PlayerFactory : IPlayerFactory
    {
        protected readonly BaseBattleSettings BattleSettings;
        protected readonly CardManager CardManager;
        protected readonly IEffectManager EffectManager;

        public PlayerFactory(BaseBattleSettings battleSettings, CardManager cardManager)
        {
            BattleSettings = battleSettings;
            CardManager = cardManager;
            // The effect manager is taken from the card manager, so both refer to the same
            // instance.
            EffectManager = CardManager.EffectManager;
        }

        /// <summary>
        /// Virtual, so a subclass can return a different controller type for the local player.
        /// </summary>
        public virtual IPlayerController GetPlayerController(IInputController stoneBoardInput, IStoneBoardController stoneBoardController, PlayerContainer playerContainer)
        {
            IPlayerController playerController = new ManualPlayerController(CardManager, stoneBoardInput, stoneBoardController)
            {
                PlayerContainerView = playerContainer
            };

            return playerController;
        }

        /// <summary>
        /// The opponent controller gets no board input; it works only through the shared
        /// CardManager.
        /// </summary>
        public virtual IPlayerController GetOpponentPlayerController(PlayerContainer opponentContainer)
        {
            IPlayerController opponentController = new AiPlayerController(CardManager)
            {
                PlayerContainerView = opponentContainer
            };

            return opponentController;
        }
    }
}
