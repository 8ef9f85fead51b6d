/*
 * A details popup for an artifact card. Initialize casts the popup's value object and passes it to
 * Show, which calls Init. Init fills a card view that cannot be dragged and sets the description
 * key "artifact_<Identifier>_desc".
 */
using Minonix.Client.Gui.Views.Popup.PopupVO;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New.Obelisk.Result
{
    public class ArtifactCardDetails : CardDetails<ArtifactDetailsData>
    {
        [SerializeField]
        private ArtifactCardView _cardView;

        [SerializeField]
        private Text _priceText;

        [SerializeField]
        private LocalizedText _skillDescriptionText;

        public override void Initialize()
        {
            base.Initialize();
            Show((ArtifactDetailsData)ValueObject);
        }

        protected override void Init(ArtifactDetailsData viewModel)
        {
            _cardView.Init(viewModel.ArtifactCard, true);
            _cardView.IsDraggable = false;
            _skillDescriptionText.UpdateValue("artifact_" + viewModel.ArtifactCard.Identifier + "_desc");
        }
    }
}
