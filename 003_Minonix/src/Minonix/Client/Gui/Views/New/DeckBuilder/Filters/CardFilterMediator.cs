/*
 * Relays filter choices from CardFilterView to the rest of the app: each filter type the view
 * dispatches is sent again on the injected CardFilterChangedSignal.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters
{
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Signals;

    /// <summary>
    /// Медиатор фильтрации карт
    /// </summary>
    public sealed class CardFilterMediator : Mediator
    {
        /// <summary>
        /// Ссылка на View
        /// </summary>
        [Inject, UsedImplicitly]
        public CardFilterView View { get; private set; }

        [Inject, UsedImplicitly]
        public CardFilterChangedSignal CardFilterChangedSignal { get; private set; }

        public override void OnRegister()
        {
            // Paired with the removal in OnRemove, so a removed mediator no longer forwards the
            // view's dispatches.
            View.CardFiltredSignal.AddListener(OnCardFiltred);
        }

        public override void OnRemove()
        {
            View.CardFiltredSignal.RemoveListener(OnCardFiltred);
        }

        /// <summary>
        /// Карты отсортированы определенным типом
        /// </summary>
        /// <param name="cardFilterType"></param>
        private void OnCardFiltred(CardFilterType cardFilterType)
        {
            // The filter type passes through unchanged.
            CardFilterChangedSignal.Dispatch(cardFilterType);
        }
    }
}
