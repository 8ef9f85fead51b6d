/*
 * Pooled scroll list of AvailableArtifactItemView rows bound to AvailableArtifactItemInfo items.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Gui.Views.Popup.ArtifactRequestPopup.Domain;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class AvailableArtifactListView : BaseScrollViewWithPool<AvailableArtifactItemView, AvailableArtifactItemInfo> { }
}
