using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    /// <summary>
    /// Abstract base for spell details popups: Initialize shows the popup with its view model, Init
    /// fills a non-draggable spell card and keeps the spell for subclasses, and each subclass must
    /// implement TurnButtons.
    /// </summary>
    public abstract class BaseSpellCardDetailsPopup : CardDetailsPopup<SpellDetailsVO>
    {
        [SerializeField]
        [UsedImplicitly]
        private SpellCardView _cardView;

        /// <summary>
        /// Set in Init, so subclasses can read it only after Init has run.
        /// </summary>
        protected Common.Models.GameSpell _gameSpell;

        public SpellCardView CardView
        {
            get { return _cardView; }
        }

        public override void Initialize()
        {
            base.Initialize();

            Show(ViewModel);
        }

        protected override void Init(SpellDetailsVO viewModel)
        {
            _cardView.Init(viewModel.GameSpell);
            _cardView.IsDraggable = false;

            _gameSpell = viewModel.GameSpell;
        }

        protected abstract void TurnButtons(bool turner);
    }
}
