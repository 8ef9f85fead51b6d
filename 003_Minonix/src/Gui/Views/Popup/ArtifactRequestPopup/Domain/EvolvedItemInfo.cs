/*
 * Wraps the element data of one unit or spell shown under an artifact.
 */
using Gui.Views.Elements.Domain;

namespace Gui.Views.Popup.ArtifactRequestPopup.Domain
{
	public class EvolvedItemInfo
	{
		public ElementData ElementData { get; set; }
	}
}
