/*
 * Lets a player pick targets for an effect from a candidate list, returning the choice through a
 * callback; it can raise toast notifications and reports which target settings it handles.
 */
using System;
using System.Collections.Generic;

using Battle.Targets.Domain;

using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Gui.Views.ToastNotifications;

namespace Minonix.Client.Battle.Targets.Selectors.Selectable
{
    public interface ISelectableTargetSelector : IDisposable
    {
        event Action<ToastNotificationType> NotificationEvent;

        void SelectTarget(Effect effect, TargetAdditionalInfo info, IPlayerController player, List<IUnitController> targets, Action<SelectedTargets> onSelectedTargets);

        bool CouldSelect(TargetSettings settings);
    }
}
