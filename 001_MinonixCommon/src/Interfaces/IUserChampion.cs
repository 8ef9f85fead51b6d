/*
 * Extends IModel with a champion's BaseId, a string Id, XP and a Deck.
 */
using Minonix.Common.Types;
using Minonix.Common.Models;

namespace Minonix.Common.Interfaces
{
    public interface IUserChampion : IModel
    {
        int BaseId { get; set; }

        string Id { get; set; }

        int XP { get; set; }

        Deck Deck { get; set; }
    }
}
