/*
 * Resolves the local user's own target choice while a PvP battle is restored after a reconnect. A
 * choice already recorded by the reconnect handler goes straight to the callback, with no server
 * message. Otherwise the candidates are highlighted, and a battlefield click completes the
 * request. A clicked choice goes through the overridden OnSelectUnit, which sends it to the server
 * and only after the reply reports the result and disposes.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Game.Preparators;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;

namespace Minonix.Client.Battle.Targets.Selectors.Selectable
{
    public class ReconnectPlayerTargetSelector : SelectableTargetSelector
    {
        private List<IUnitController> _targets;
        private Effect _effect;
        private bool _wait;

        public ReconnectPlayerTargetSelector(IBattleField battleField)
            : base(battleField)
        {
        }

        public override void Dispose()
        {
            // A pending request keeps its battlefield subscription and its callback.
            if (_wait)
                return;
            BattleField.UnitSelected -= SelectedUnit;
            base.Dispose();
        }

        /// <summary>
        /// A null pick is accepted and reported as a failure. Unlike the normal player flow, there
        /// is no tutorial or initiator check.
        /// </summary>
        public virtual void SelectedUnit(UnitController selectedUnit)
        {
            if (!_wait) return;
            if (selectedUnit != null && !selectedUnit.View.IsHighlighted)
            {
                Notify(Gui.Views.ToastNotifications.ToastNotificationType.UnCorrectTarget);
                return;
            }
            // _wait is cleared before reporting, so the Dispose called from the server reply can
            // unsubscribe.
            _wait = false;
            for (int i = 0; i < _targets.Count; i++)
            {
                _targets[i].View.IsHighlighted = false;
            }
            if (selectedUnit == null)
            {
                OnSelectUnit(false, null);
            }
            else
            {
                OnSelectUnit(true, selectedUnit);
            }
        }

        protected override void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets)
        {
            _effect = effect;
            _wait = true;
            _targets = targets;
            SelectedTarget();
        }

        /// <summary>
        /// A null unit gives index -1. After either reply, the result is reported and Dispose runs.
        /// </summary>
        protected override void OnSelectUnit(bool succeed, IUnitController selectedUnit)
        {
             int index = _targets.FindIndex(controller => controller == selectedUnit);
            MonoSingleton<NetworkManager>.Instance.BattleManager.TargetEffect(
                succeed,
                _effect.EffectType,
                index,
                -1,
                success =>
                {
                    base.OnSelectUnit(succeed, selectedUnit);
                    Dispose();
                }, 
                failed =>
                {
                    base.OnSelectUnit(false, null);
                    Dispose();

                    LogService.Log(this, LogType.Game, "Failed send selected message {0}", failed.Reason);
                });
        }

        /// <summary>
        /// Called from SelectedTarget when the reconnect handler reports an actor change. The
        /// failure goes through the override and is sent to the server like any other choice.
        /// </summary>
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
            PvpReconnectBattlePreparator preparator = BattleGame.Instance.BattlePreparator as PvpReconnectBattlePreparator;
            var effectTarget = preparator.ReconnectHandler.GetEffectTarget(_effect.EffectType);
            if (effectTarget != null)
            {
                // base is called directly, so a choice taken from the reconnect record is reported
                // without a server message.
                base.OnSelectUnit(effectTarget.Succeed,
                    effectTarget.UnitIndex > -1 && effectTarget.UnitIndex < _targets.Count ? (UnitController)_targets[effectTarget.UnitIndex] : null);
                _wait = false;
            }
            else
            {
                if (preparator.ReconnectHandler.ContainsActorChanged())
                {
                    OnDiscardActiveCards();
                    return;
                }
                // Only this branch subscribes to clicks; Dispose later removes the handler.
                BattleField.UnitSelected += SelectedUnit;
                for (int i = 0; i < _targets.Count; i++)
                {
                    _targets[i].View.IsHighlighted = true;
                }
            }
        }
    }
}
