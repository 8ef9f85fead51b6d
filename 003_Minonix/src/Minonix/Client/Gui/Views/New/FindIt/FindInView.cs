/*
 * Base for find-it pages. Initialize stores the model, creates a new FindElementFactory, updates
 * the optional main localized text with the model's LocalizedKey, and then calls OnInitialize,
 * where subclasses build their content. Model and Factory are set only in Initialize, so
 * subclasses can use them from OnInitialize onward.
 */
using Minonix.Client.Gui.Views.New.FindIt.Domain;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.FindIt
{
    public abstract class FindInView<TModel>
        : View
        where TModel : IFindElementIn

    {
        [UsedImplicitly] [SerializeField] private LocalizedText _mainLocalizedText;

        protected TModel Model { get; private set; }
        protected FindElementFactory Factory { get; private set; }
        
        public void Initialize(TModel model)
        {
            Factory = new FindElementFactory();
            Model = model;
            
            // The main text is optional, so a page without one still initializes.
            if (_mainLocalizedText != null)
                _mainLocalizedText.UpdateValue(Model.LocalizedKey);

            OnInitialize();
        }

        protected virtual void OnInitialize()
        {
        }
    }
}
