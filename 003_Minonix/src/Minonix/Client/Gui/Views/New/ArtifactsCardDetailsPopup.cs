/*
 * Details popup for an artifact card. Initialize runs base setup, then passes the stored value
 * object, cast to ArtifactDetailsVO, to Show with a null second argument. Init fills a
 * non-draggable card view, a description localized by an identifier-based key, and the sell price.
 */
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    public class ArtifactsCardDetailsPopup : CardDetailsPopup<ArtifactDetailsVO>
    {
        [SerializeField]
        private ArtifactCardView _cardView;

        [SerializeField] private Text _priceText;

        [SerializeField] private LocalizedText _skillDescriptionText;

        public override void Initialize()
        {
            base.Initialize();
            
            // The explicit cast throws if the value object is not an ArtifactDetailsVO.
            Show((ArtifactDetailsVO)ValueObject, null);
        }

        protected override void Init(ArtifactDetailsVO artifact)
        {
            _cardView.Init(artifact.ArtifactCard);
            _cardView.IsDraggable = false;
            // The key has the form artifact_<Identifier>_desc; for example, identifier 7 gives
            // artifact_7_desc.
            _skillDescriptionText.UpdateValue(@"artifact_" + artifact.ArtifactCard.Identifier + @"_desc");
            
            _priceText.text = artifact.ArtifactCard.SellPrice.ToString();
        }
    }
}
