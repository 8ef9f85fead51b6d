/*
 * A configuration unit that performs its bindings when Bind is called.
 */
namespace Minonix.Client.Gui.Config.BindingConfigs
{
    public interface IBindingConfig
    {
        void Bind();
    }
}
