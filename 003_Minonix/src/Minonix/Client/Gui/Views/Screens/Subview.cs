/*
 * Base classes for views that receive a model through IScreenView.ApplyModel. The generic one
 * passes the model on only when it is a TModel, and ignores null or other types silently. The
 * plain one discards the model and just calls OnApplyModel.
 */
using strange.extensions.mediation.impl;

namespace Minonix.Client.Gui.Views.Screens
{
    public abstract class SubView<TModel> : View, IScreenView where TModel : class
    {
        public void ApplyModel(object model)
        {
            var modelCasted = model as TModel;
            if (modelCasted != null)
            {
                OnApplyModel(modelCasted);
            }
        }

        protected virtual void OnApplyModel(TModel model)
        {
        }
    }

    public abstract class SubView : View, IScreenView
    {
        public void ApplyModel(object model)
        {
            OnApplyModel();
        }

        protected virtual void OnApplyModel()
        {
        }
    }
}
