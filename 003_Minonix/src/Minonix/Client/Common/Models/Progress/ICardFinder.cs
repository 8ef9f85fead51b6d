/*
 * Returns the find-element entries for one id; ICampaignProgress declares a generic form of the
 * same lookup.
 */
using System.Collections.Generic;
using Minonix.Client.Gui.Views.New.FindIt.Domain;

namespace Minonix.Client.Common.Models.Progress
{
    public interface ICardFinder
    {
        List<IFindElementIn> GetFindElementIns(int id);
    }
}
