/*
 * Connects the local player's stone board input to the base controller: swap gestures go to
 * SwapStone and cell taps go to SelectStone, while the input controller and the board view are
 * switched on or off together. PerformTurn and ShowCards enable the hand and ask for board
 * activation, and EndTurn reverses both. While the effect manager is still processing, activation
 * waits for its EndEffects event and then happens only if this player is current. OnDispose
 * removes every subscription that the constructor and ActiveStoneBoard make.
 */
using Minonix.Client.Battle.Card;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.StoneBoard.InputControllers;

namespace Minonix.Client.Battle.Players
{
    /// <summary>
    /// Human side: cards plus stone board input. Board input is switched off on each swap and back
    /// on when the model reports its result while this player is current.
    /// </summary>
    public class ManualPlayerController : PlayerController
    {
        private IInputController _stoneBoardInput;
        private IStoneBoardController _stoneBoardController;
        private event System.Action _endEffectManagerHandler;

        public ManualPlayerController(CardManager cardManager, IInputController stoneBoardInput, IStoneBoardController stoneBoardController)
            : base(cardManager)
        {
            _stoneBoardInput = stoneBoardInput;
            _stoneBoardController = stoneBoardController;

            _stoneBoardInput.SwapEvent += OnSwapped;
            _stoneBoardInput.CellSelected += OnStoneSelected;
            _stoneBoardController.Model.Swapped += StoneBoardModelOnSwapped;
        }

        /// <summary>
        /// ShowCards already enables cards and requests board activation, so both steps run twice
        /// here. When effects are processing, the second ActiveStoneBoard call replaces the
        /// deferred handler registered by the first instead of adding another.
        /// </summary>
        public override void PerformTurn()
        {
            ShowCards();
            PlayTurnSound();
            EnableCards();
            ActiveStoneBoard(true);
        }

        public override void EndTurn()
        {
            DisableCards();
            HideCards();
            ActiveStoneBoard(false);
        }

        /// <summary>
        /// Empty hand slots are skipped, and each filled card is enabled before the base behaviour
        /// runs.
        /// </summary>
        public override void EnableCards()
        {
            for (int i = 0; i < HandCards.Length; i++)
            {
                if (HandCards[i] != null)
                {
                    HandCards[i].IsEnabled = true;
                }
            }

            base.EnableCards();
        }

        public override void ActiveStoneBoard(bool active)
        {
            if (active && CardManager.EffectManager.IsProcessing)
            {
                // Any earlier deferred handler is detached before the field is replaced, so only
                // one subscription stays attached.
                CardManager.EffectManager.EndEffects -= _endEffectManagerHandler;
                // The handler detaches itself after its first run, so it fires once per deferral;
                // if another player is current when effects end, the board stays off.
                _endEffectManagerHandler = () =>
                {
                    if (BattleGame.Instance.CurrentPlayer == this)
                    {
                        OnActiveStoneBoard(true);
                    }
                    CardManager.EffectManager.EndEffects -= _endEffectManagerHandler;
                };
                CardManager.EffectManager.EndEffects += _endEffectManagerHandler;
                return;
            }

            // Outside effect processing, a request made while the board view is animating is
            // dropped rather than deferred, and this applies to disabling as well as enabling.
            if (BattleGame.Instance.View.StoneBoardView.IsAnimating == false)
            {
                OnActiveStoneBoard(active);
            }
        }

        private void OnActiveStoneBoard(bool active)
        {
            _stoneBoardInput.Enabled = active;
            _stoneBoardController.View.IsEnabled = active;
        }
        
        protected override void OnDispose()
        {
            _stoneBoardInput.SwapEvent -= OnSwapped;
            _stoneBoardInput.CellSelected -= OnStoneSelected;
            _stoneBoardController.Model.Swapped -= StoneBoardModelOnSwapped;
            // Removing a null or already detached delegate has no effect, so this line needs no
            // check for a pending deferral.
            CardManager.EffectManager.EndEffects -= _endEffectManagerHandler;
        }

        protected void OnSwapped(GridPosition pos1, GridPosition pos2)
        {
            _stoneBoardInput.Enabled = false;
            SwapStone(pos1, pos2);
        }

        private void OnStoneSelected(GridPosition gridPosition)
        {
            SelectStone(gridPosition);
        }

        public override void ShowCards()
        {
            base.ShowCards();
            EnableCards();
            ActiveStoneBoard(true);
        }

        private void StoneBoardModelOnSwapped(GridPosition pos1, GridPosition pos2, SwapResult result)
        {
            // Swaps made while another player is current leave input disabled; after a refused
            // swap this player swaps again.
            if (BattleGame.Instance.CurrentPlayer != this)
            {
                return;
            }

            // Only the input controller is switched back on; OnSwapped never cleared the board
            // view flag.
            _stoneBoardInput.Enabled = true;
        }
    }
}
