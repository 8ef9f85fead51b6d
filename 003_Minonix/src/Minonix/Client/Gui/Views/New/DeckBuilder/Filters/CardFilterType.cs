/*
 * Selects the deck-builder filter: either all cards or only locked cards.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Protocol.Statistics;

namespace Minonix.Client.Gui.Views.New.DeckBuilder.Filters
{
    public enum CardFilterType
    {
        All,
        Locked
    }
}
