/*
 * Base for selectors that pick one target from a candidate list, whether chosen by a user, an AI
 * or a remote player. The public SelectTarget stores a one-shot callback and hands off to the
 * subclass's protected overload. The subclass later calls OnSelectUnit, which wraps the pick into
 * a SelectedTargets result, invokes the callback and clears it. Toast notifications are raised
 * through NotificationEvent.
 */
using System;
using System.Collections.Generic;
using Battle.Targets.Domain;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.ToastNotifications;
using Motor.Shared.Enums;
using Minonix.Client.Battle.Targets.Domain;

namespace Minonix.Client.Battle.Targets.Selectors.Selectable
{
    public abstract class SelectableTargetSelector : ISelectableTargetSelector, IDisposable
    {
        protected readonly IBattleField BattleField;

        public SelectableTargetSelector(IBattleField battleField)
        {
            BattleField = battleField;
            
        }
        
        /// <summary>
        /// Holds only the callback of the latest request; a new SelectTarget call replaces it.
        /// </summary>
        private event Action<SelectedTargets> OnSelectedTargets;
        public event Action<ToastNotificationType> NotificationEvent;
        
        public void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets, Action<SelectedTargets> onSelectedTargets)
        {
            OnSelectedTargets = onSelectedTargets;
            SelectTarget(effect, info, player, targets);
        }
        
        /// <summary>
        /// Applies to any setting whose target amount is Selectable, whatever the side or unit
        /// type. Subclasses cannot override it.
        /// </summary>
        public bool CouldSelect(TargetSettings settings)
        {
            return settings.TargetAmount == TargetAmountType.Selectable;
        }

        public virtual void Dispose()
        {
            OnSelectedTargets = null;
        }

        /// <summary>
        /// The callback is cleared after use, so later calls for the same request do nothing. A
        /// null unit gives an empty list, and succeed is passed through unchanged.
        /// </summary>
        protected virtual void OnSelectUnit(bool succeed, IUnitController selectedUnit)
        {
            if(OnSelectedTargets != null)
            {
                var identifiers = new List<IUnitController>();
                if (selectedUnit != null)
                {
                    identifiers.Add(selectedUnit);
                }
                var selected = new SelectedTargets(succeed, identifiers);
                OnSelectedTargets(selected);
                OnSelectedTargets = null;
            }
        }

        protected void Notify(ToastNotificationType notificationType)
        {
            if(NotificationEvent != null)
                NotificationEvent(notificationType);
        }
        
        protected abstract void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets);
    }
}
