/*
 * A controller bound to a view it receives in Initialize.
 */
namespace Minonix.Client.Common
{
    public interface IController<TView> where TView : IView
    {
        TView View { get; }

        void Initialize(TView view);
    }
}
