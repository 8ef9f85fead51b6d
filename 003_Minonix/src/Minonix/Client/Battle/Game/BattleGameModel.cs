/*
 * Holds battle-wide state: the win/lose popup delay, the player controllers keyed by side, and
 * whichever controller is current.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.Game
{
    public class BattleGameModel
    {
        public float WinLosePopupDelay { get; set; }

        public Dictionary<BattleFieldSide, IPlayerController> PlayerControllers { get; set; }

        /// <summary>
        /// Indexes the dictionary directly, so it throws if no Left entry was added or the
        /// dictionary is unset.
        /// </summary>
        public IPlayerController LeftPlayer
        {
            get { return PlayerControllers[BattleFieldSide.Left]; }
        }

        public IPlayerController RightPlayer
        {
            get { return PlayerControllers[BattleFieldSide.Right]; }
        }

        public IPlayerController CurrentPlayer { get; set; }
    }
}
