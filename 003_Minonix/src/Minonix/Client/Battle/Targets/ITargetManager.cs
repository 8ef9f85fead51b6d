/*
 * Finds effect targets: GetTargets returns them at once from settings, GetSelectedTargets hands
 * them to a callback, and battle settings initialize the selector; it also raises toast
 * notifications.
 */
using System;
using System.Collections.Generic;

using Battle.Targets.Domain;

using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Targets.Domain;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Gui.Views.ToastNotifications;

namespace Minonix.Client.Battle.Targets
{
    public interface ITargetManager : IDisposable
    {
        void GetSelectedTargets(TargetSelectorParameters targetSelectorParameters, Action<SelectedTargets> onSelectedTargets);

        void InitializeTargetSelector(BaseBattleSettings battleSettings);

        List<IUnitController> GetTargets(TargetSettings targetSettings, TargetAdditionalInfo targetAdditionalInfo);

        event Action<ToastNotificationType> NotificationEvent;
    }
}
