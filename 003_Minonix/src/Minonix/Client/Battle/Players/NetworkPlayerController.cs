/*
 * Routes this player's stone swaps through the server: a swap is sent as a match request and
 * applied on the board only after the server reports success. While reconnecting, swaps apply at
 * once and the board stays inactive.
 */
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using System;

namespace Minonix.Client.Battle.Players
{
    public class NetworkPlayerController : ManualPlayerController
    {
        public NetworkPlayerController(CardManager cardManager, IInputController stoneBoardInput, IStoneBoardController stoneBoardController) : base(cardManager, stoneBoardInput, stoneBoardController)
        {
        }

        public override void SwapStone(GridPosition src, GridPosition dest)
        {
            // Swaps requested while another player has the turn are ignored.
            if (BattleGame.Instance.CurrentPlayer == this)
            {
                if (BattleGame.Instance.Reconnect)
                {
                    // Reconnect applies the swap locally without asking the server.
                    base.SwapStone(src, dest);
                    return;
                }

                //wait server response, then swap
                var success = new Action<PvpMatchStonesSuccess>((succeeded) => { base.SwapStone(src, dest); });
                // A rejected swap is only logged, so the board keeps its stones.
                var fail = new Action<PvpMatchStonesFail>((failed) => { LogService.Error(this, LogType.Game, "Swap stones failed {0}", failed.Reason); });
                NetworkManager.Instance.BattleManager.MatchStones(src, dest, success, fail);
            }
        }

        public override void ActiveStoneBoard(bool active)
        {
            // Either flag keeps input off, whatever value the caller passes.
            if (BattleGame.Instance.RestoreFreeze || BattleGame.Instance.Reconnect)
                base.ActiveStoneBoard(false);
            else
                base.ActiveStoneBoard(active);
        }
    }
}
