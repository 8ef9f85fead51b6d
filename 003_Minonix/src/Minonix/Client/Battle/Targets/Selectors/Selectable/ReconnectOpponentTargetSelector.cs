/*
 * Resolves the opponent's target choice while a PvP battle is being restored after a reconnect. It
 * first asks the reconnect handler of the current battle preparator for a recorded choice. If
 * there is none and the actor has changed, it reports a failure. Otherwise it subscribes to the
 * opponent controller's events and waits for the live choice. Dispose does nothing while a choice
 * is pending, and the update handler calls it after each event, so the subscriptions are dropped
 * once the wait ends.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Game.Preparators;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Targets.Selectors.Selectable
{
    public class ReconnectOpponentTargetSelector : SelectableTargetSelector
    {
        private List<IUnitController> _targets;
        private Effect _effect;
        private bool _wait;
        private IPlayerController _playerController;

        private NetworkOpponentController _networkOpponentController;

        public ReconnectOpponentTargetSelector(IBattleField battleField) 
            : base(battleField)
        {
        }

        private void OnUpdateEffectTargetEvent()
        {
            if (_wait)
                SelectedTargeFromPlayer();

            // Dispose runs after every update event. It leaves the subscriptions in place while
            // _wait is still set, for example when the update carried no target for this effect.
            Dispose();
        }


        public override void Dispose()
        {
            // While waiting, Dispose does nothing at all, so the result callback is kept as well.
            if (_wait)
                return;

            if (_networkOpponentController != null)
            {
                _networkOpponentController.UpdateEffectTargetEvent -= OnUpdateEffectTargetEvent;
                _networkOpponentController.DiscardActiveCardsEvent -= OnDiscardActiveCards;
            }
            base.Dispose();
        }

        protected override void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets)
        {
            _effect = effect;
            _wait = true;
            _targets = targets;
            // If player is not a network opponent, the as cast leaves the field null.
            _networkOpponentController = player as NetworkOpponentController;
            _playerController = player;

            SelectedTarget();
        }

        private void OnDiscardActiveCards()
        {
            if (_wait)
            {
                OnSelectUnit(false, null);
                _wait = false;
            }
        }
        
        private void SelectedTarget()
        {
            // The preparator must be a PvpReconnectBattlePreparator. For any other type the as
            // cast yields null, and the next line throws.
            PvpReconnectBattlePreparator preparator = BattleGame.Instance.BattlePreparator as PvpReconnectBattlePreparator;
            var effectTarget = preparator.ReconnectHandler.GetEffectTarget(_effect.EffectType);
            if (effectTarget != null)
            {
                OnSelectUnit(effectTarget.Succeed,
                    effectTarget.UnitIndex > -1 && effectTarget.UnitIndex < _targets.Count ? (UnitController) _targets[effectTarget.UnitIndex] : null);
                _wait = false;
            }
            else
            {
                // When the handler reports an actor change, the request is closed as a failed
                // choice instead of waiting.
                if (preparator.ReconnectHandler.ContainsActorChanged())
                {
                    OnDiscardActiveCards();
                    return;
                }
                // No events are subscribed when the player is not a network opponent.
                _networkOpponentController = _playerController as NetworkOpponentController;
                if (_networkOpponentController != null)
                {
                    _networkOpponentController.UpdateEffectTargetEvent += OnUpdateEffectTargetEvent;
                    _networkOpponentController.DiscardActiveCardsEvent += OnDiscardActiveCards;
                }
            }
        }


        /// <summary>
        /// Uses the same index-to-unit rule as the recorded path, but the choice comes from the
        /// live opponent controller.
        /// </summary>
        private void SelectedTargeFromPlayer()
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
