/*
 * Value object carrying the artifact that ArtifactsCardDetailsPopup reads for its card view,
 * identifier-based description and sell price.
 */
using Minonix.Client.Gui.Services;
using Minonix.Common.Models;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class ArtifactDetailsVO : IValueObject
    {
        public Artifact ArtifactCard;

        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }
}
