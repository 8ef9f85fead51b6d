/*
 * Data for a spell details view: the spell, a dust amount and find-element entries. It also
 * carries flags for the card pieces counter, evolve availability, InObelisk and SaveFlagNew.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.FindIt.Domain;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class SpellDetailsVO : IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public bool CanShowCardPiecesCounter { get; set; }
        public GameSpell GameSpell { get; set; }
        public bool SaveFlagNew { get; set; }
        public bool IsCanEvolve { get; set; }
        public bool InObelisk { get; set; }
        public int Dust { get; set; }
        public List<IFindElementIn> FindElementIns { get; set; } 
    }
}
