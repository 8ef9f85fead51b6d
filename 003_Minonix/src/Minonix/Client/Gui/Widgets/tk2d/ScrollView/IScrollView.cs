/*
 * Lets scroll view items report clicks, checked changes and drag start or end back to their scroll
 * view; a drag end also passes the target DropArea.
 */
namespace Minonix.Client.Gui.Widgets.tk2d.ScrollView
{
    public interface IScrollView
    {
        void PerformItemClick(BaseScrollViewItem item);
        void PerformItemCheckedChanged(BaseScrollViewItem item);
        void PerformItemStartDrag(BaseScrollViewItem item);
        void PerformItemEndDrag(BaseScrollViewItem item, DropArea dropArea);
    }
}
