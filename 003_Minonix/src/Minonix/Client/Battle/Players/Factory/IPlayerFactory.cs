/*
 * Builds player controllers: one is wired to board input and the stone board controller, the
 * opponent's only to its container.
 */
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;

namespace Minonix.Client.Battle.Players.Factory
{
    public interface IPlayerFactory
    {
        IPlayerController GetPlayerController(IInputController stoneBoardInput, IStoneBoardController stoneBoardController, PlayerContainer playerContainer);

        IPlayerController GetOpponentPlayerController(PlayerContainer opponentContainer);
    }
}
