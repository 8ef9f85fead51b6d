/*
 * Pairs a champion model with a flag for whether the player does not own it yet.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.Screens.SelectChampion.Domain
{
    public sealed class ChampionData
    {
        public GameChampion GameChampion { get; set; }
        public bool Locked { get; set; }
    }
}
