/*
 * Drives target choice by the local user. SelectTarget stores the request and highlights every
 * candidate. The battlefield's unit-selected and discard events, subscribed in the constructor,
 * then complete the request once, and highlighting is cleared afterwards. A click on an
 * unhighlighted unit is rejected with a toast notification, and the request stays open.
 */
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;

namespace Minonix.Client.Battle.Targets.Selectors.Selectable
{
    public class PlayerTargetSelector : SelectableTargetSelector
    {
        private IPlayerController _player;
        private List<IUnitController> _targets;
        private bool _selectable;
        private TargetAdditionalInfo _info;

        public PlayerTargetSelector(IBattleField battleField)
            : base(battleField)
        {
            // The handlers stay attached for the selector's whole lifetime; _selectable decides
            // which events count.
            battleField.UnitSelected += SelectedUnit;
            battleField.DiscardSelected += OnDiscardSelected;
        }

        public override void Dispose()
        {
            BattleField.UnitSelected -= SelectedUnit;
            BattleField.DiscardSelected -= OnDiscardSelected;
            _selectable = false;
        }

        /// <summary>
        /// Checks run in order: is a request pending, is the target allowed, and is it a null pick
        /// made before the base tutorial is done. Such a null pick is ignored, and the request
        /// stays open.
        /// </summary>
        public virtual void SelectedUnit(UnitController selectedUnit)
        {
            if (!_selectable) return;
            if (!CheckCorrectTarget(selectedUnit))
            {
                Notify(Gui.Views.ToastNotifications.ToastNotificationType.UnCorrectTarget);
                return;
            }

            if(!App.Instance.UserInfo.BaseTutorialCompleted && selectedUnit == null)
                return;

            OnSelectedUnit(selectedUnit);
        }

        /// <summary>
        /// A real unit must be highlighted, which marks it as a candidate. Choosing nothing is
        /// refused when the request has an initiator.
        /// </summary>
        protected virtual bool CheckCorrectTarget(UnitController selectedUnit)
        {
            if (selectedUnit != null && !selectedUnit.View.IsHighlighted)
                return false;

            if (selectedUnit == null && _info.Initiator != null)
                return false;

            return true;
        }

        protected override void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets)
        {
            _player = player;
            _targets = targets;
            _selectable = true;
            _info = info;
            for (int i = 0; i < _targets.Count; i++)
            {
                _targets[i].View.IsHighlighted = true;
            }
        }

        /// <summary>
        /// The flag is cleared before reporting, so a further click or discard cannot complete the
        /// same request again. Highlighting is removed only after the result is reported.
        /// </summary>
        private void OnSelectedUnit(UnitController selectedUnit)
        {
            _selectable = false;
            if (selectedUnit == null)
            {
                OnSelectUnit(false, null);
            }
            else
            {
                OnSelectUnit(true, selectedUnit);
            }
            if(_targets != null)
			for (int i = 0; i < _targets.Count; i++)
			{
			    _targets[i].View.IsHighlighted = false;
			}
        }

        /// <summary>
        /// A discard counts as choosing nothing. It skips both the target check and the tutorial
        /// check.
        /// </summary>
        private void OnDiscardSelected()
        {
            if(!_selectable)
                return;

            OnSelectedUnit(null);
        }
    }
}
