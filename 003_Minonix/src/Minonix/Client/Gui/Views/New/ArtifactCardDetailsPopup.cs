/*
 * Details popup for an artifact. Initialize shows the popup with its view model; Init fills a
 * non-draggable card view and sets the description from a localization key built from the artifact
 * identifier.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.New.FindIt;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class ArtifactCardDetailsPopup : CardDetailsPopup<ArtifactDetailsData>
    {
        [SerializeField]
        [UsedImplicitly]
        protected ArtifactCardView _cardView;
        
        [SerializeField]
        [UsedImplicitly]
        private LocalizedText _descriptionText;

        public override void Initialize()
        {
            base.Initialize();

            Show(ViewModel);
        }

        protected override void Init(ArtifactDetailsData viewModel)
        {
            _cardView.Init(viewModel.ArtifactCard, true);
            _cardView.IsDraggable = false;

            // Key has the form "artifact_<identifier>_desc".
            _descriptionText.UpdateValue("artifact_" + viewModel.ArtifactCard.Identifier + "_desc");
        }
    }
}
