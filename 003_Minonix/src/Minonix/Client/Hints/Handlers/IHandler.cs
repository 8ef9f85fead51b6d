/*
 * Turns parameters into a hint view of a type derived from HintView.
 */
namespace Minonix.Client.Hints.Handlers
{
    public interface IHandler<in TParams, out TView> where TView : HintView
    {
        TView Handle(TParams parameters);
    }
}
