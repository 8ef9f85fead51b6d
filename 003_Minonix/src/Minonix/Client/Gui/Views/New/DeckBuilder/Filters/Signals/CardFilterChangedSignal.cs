namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters.Signals
{
    using strange.extensions.signal.impl;

    /// <summary>
    /// Сигнал на изменение типа фильтрации карт
    /// </summary>
    public sealed class CardFilterChangedSignal : Signal<CardFilterType>
    {
    }
}
