/*
 * Applies a model to a screen view; the model is passed as object, so implementers must cast it.
 */
namespace Minonix.Client.Gui.Views.Screens
{
    public interface IScreenView
    {
        void ApplyModel(object model);
    }
}
