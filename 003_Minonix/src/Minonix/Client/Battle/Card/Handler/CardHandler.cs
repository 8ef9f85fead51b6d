/*
 * Base class for card handlers. It raises CardResolvingEvent when a card is applied,
 * CardResolvedEvent when a subclass calls ResolveCard, and NotificationEvent through Notify.
 * Subclasses decide whether a card can be used, and each handler creates its own effect animation
 * factory for the battlefield it is given.
 */
using System;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Gui.Views.ToastNotifications;
using Minonix.Utils.Logger;

namespace Minonix.Client.Battle.Card.Handler
{
    public abstract class CardHandler : Spells.ICardHandler
    {
        public event Action<BaseCard> CardResolvingEvent;
        public event Action<BaseCard> CardResolvedEvent;
        public event Action<ToastNotificationType> NotificationEvent;

        protected IEffectAnimationFactory _animationFactory;

        /// <summary>
        /// Announces the card before subclasses check or play it.
        /// </summary>
        public virtual void ApplyCard(BaseCard card)
        {
            if (CardResolvingEvent != null)
                CardResolvingEvent(card);
        }

        public abstract bool CanUseCard(BaseCard card, bool withNotify = true);

        /// <summary>
        /// Clears the resolved and notification subscriber lists, so later raises of those events
        /// reach no one.
        /// </summary>
        public virtual void Dispose()
        {
            CardResolvedEvent = null;
            NotificationEvent = null;
        }

        protected CardHandler(IBattleField battleField)
        {
            _animationFactory = new EffectAnimationFactory(battleField);
        }

        protected virtual void ResolveCard(BaseCard card)
        {
            if (CardResolvedEvent != null)
                CardResolvedEvent(card);
        }

        /// <summary>
        /// Raises the toast only when active is true. Callers pass their withNotify flag here to
        /// run checks silently.
        /// </summary>
        protected void Notify(ToastNotificationType notificationType, bool active = true)
        {
            if (NotificationEvent != null && active)
                NotificationEvent(notificationType);
        }
    }
}
