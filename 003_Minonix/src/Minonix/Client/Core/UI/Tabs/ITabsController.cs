/*
 * Switches between indexed pages and reports the active page and the page count.
 */
namespace Minonix.Client.Core.UI.Tabs
{
    public interface ITabsController
    {
        IPageController ActivePage { get; }
        int PageCount { get; }

        void SetPage(int index);
        IPageController GetPage(int index);
        void SetActive(bool active);
    }
}
