/*
 * Applies cards and checks whether a card can be used, optionally raising a notification, and
 * raises events as a card resolves and once it has resolved.
 */
using System;

using Minonix.Client.Gui.Views.ToastNotifications;

namespace Minonix.Client.Battle.Spells
{
    public interface ICardHandler
    {
        event Action<BaseCard> CardResolvingEvent;

        event Action<BaseCard> CardResolvedEvent;

        event Action<ToastNotificationType> NotificationEvent;

        void ApplyCard(BaseCard card);

        bool CanUseCard(BaseCard card, bool withNotify = true);
    }
}
