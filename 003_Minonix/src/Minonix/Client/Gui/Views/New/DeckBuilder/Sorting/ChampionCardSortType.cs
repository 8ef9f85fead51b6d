/*
 * Chooses how champion cards are ordered in the deck builder: simple, complex or by id.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Protocol.Statistics;

namespace Minonix.Client.Gui.Views.New.DeckBuilder.Sorting
{
    public enum ChampionCardSortType
    {
        Simple,
        Complex,
        Id,
    }
}
