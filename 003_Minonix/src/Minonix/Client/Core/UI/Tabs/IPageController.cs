/*
 * A tab page that can be enabled or disabled.
 */
namespace Minonix.Client.Core.UI.Tabs
{
    public interface IPageController
    {
        void SetEnable(bool enable);
    }
}
