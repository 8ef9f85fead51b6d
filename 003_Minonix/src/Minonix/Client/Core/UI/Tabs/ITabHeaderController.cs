/*
 * A tab header that is bound to its tabs controller and index and can be toggled active.
 */
namespace Minonix.Client.Core.UI.Tabs
{
    public interface ITabHeaderController
    {
        void Initialize(ITabsController tabsController, int index);
        void SetActive(bool active);
    }
}
