/*
 * Pooled scroll list of EvolvedItemInfoView cells bound to EvolvedItemInfo items.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Gui.Views.Popup.ArtifactRequestPopup.Domain;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	public sealed class EvolvedItemListView : BaseScrollViewWithPool<EvolvedItemInfoView, EvolvedItemInfo> { }
}
