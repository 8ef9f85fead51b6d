/*
 * Waits for the remote opponent's target choice instead of asking the local user. On first use it
 * subscribes to the events of the right-side player. Each request stores the effect and
 * candidates, sets a waiting flag and checks at once whether a choice is already known. Update
 * events repeat that check until a choice appears, and a discard event ends the wait with a failed
 * result. Dispose removes both subscriptions.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;

namespace Minonix.Client.Battle.Targets.Selectors.Selectable
{
    public class NetworkOpponentTargetSelector : PlayerTargetSelector
    {
        private List<IUnitController> _targets;
        private Effect _effect;
        private bool _wait;
        
		private NetworkOpponentController _networkOpponentController;

        public NetworkOpponentTargetSelector(IBattleField battleField) 
            : base(battleField)
        {
        }

        public override void Dispose()
        {
            base.Dispose();

			if (_networkOpponentController != null)
			{
				_networkOpponentController.UpdateEffectTargetEvent -= OnUpdateEffectTargetEvent;
				_networkOpponentController.DiscardActiveCardsEvent -= OnDiscardActiveCards;
				_networkOpponentController = null;
			}
        }


        protected override void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets)
        {
			if (_networkOpponentController == null)
			{
				// The opponent is taken from the right side. The cast throws if that player is not
				// a NetworkOpponentController.
				_networkOpponentController = (NetworkOpponentController)BattleField
					.GetSideModel(BattleFieldSide.Right).Player;
				_networkOpponentController.UpdateEffectTargetEvent += OnUpdateEffectTargetEvent;
				_networkOpponentController.DiscardActiveCardsEvent += OnDiscardActiveCards;
			}

	        _effect = effect;
			_wait = true;
			_targets = targets;

			// The target may already be known when the request arrives, so it is checked now
			// rather than only on the next event.
			SelectedTarget();
        }


		private void OnUpdateEffectTargetEvent()
        {
			// Events that arrive while no request is pending are ignored.
			if(_wait)
				SelectedTarget();
		}

        private void OnDiscardActiveCards()
        {
            if (_wait)
            {
                OnSelectUnit(false,null);
                _wait = false;
            }
        }
		
        /// <summary>
        /// The remote choice carries an index into the candidate list. An index outside 0 to
        /// Count-1 gives a null unit; for example, -1 with Count 3 reports no unit. The cast
        /// requires the candidate to be a UnitController. When no choice exists yet, _wait stays
        /// set.
        /// </summary>
        private void SelectedTarget()
        {
            var effectTarget = _networkOpponentController.GetEffectTarget(_effect.EffectType);
            if (effectTarget != null)
            {
                OnSelectUnit(effectTarget.Succeed,
                    effectTarget.UnitIndex > -1 && effectTarget.UnitIndex < _targets.Count ? (UnitController)_targets[effectTarget.UnitIndex] : null);
                _wait = false;
            }
        }

     
    }
}
