/*
 * Data for an artifact details view: the artifact to show and a list of find-element entries, plus
 * the name and debug flag every IValueObject carries.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using Motor.Model;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class ArtifactDetailsData : IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public GameArtifact ArtifactCard { get; set; }
        public List<IFindElementIn> FindElementIns { get; set; } 
    }
}
