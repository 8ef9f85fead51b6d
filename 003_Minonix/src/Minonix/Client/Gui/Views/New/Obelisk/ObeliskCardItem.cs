/*
 * Scroll-view row type that adds nothing to BaseScrollViewItem.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;

namespace Minonix.Client.Gui.Views.New.Obelisk
{
	public class ObeliskCardItem : BaseScrollViewItem
	{
	}
}
