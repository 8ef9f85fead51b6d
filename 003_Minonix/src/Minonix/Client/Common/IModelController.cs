/*
 * Extends a view controller with a reference-type model passed in alongside the view.
 */
namespace Minonix.Client.Common
{
    public interface IModelController<TView, TModel> : IController<TView>
        where TView : IView
        where TModel : class
    {
        TModel Model { get; }

        void Initialize(TView view, TModel model);
    }
}
