/*
 * Skins a card's rarity frame by building sprite names from the rarity type string. The optional
 * background uses "ev_" plus the type, and the left and right frames share "card_slot_" plus the
 * type.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Elements
{
    public class RarityElement : MonoBehaviour
    {
        #region Fields

        [SerializeField]
        [UsedImplicitlyAttribute]
        private tk2dBaseSprite _bg;

        [SerializeField]
        [UsedImplicitlyAttribute]
        private tk2dBaseSprite _frameL;

        [SerializeField]
        [UsedImplicitlyAttribute]
        private tk2dBaseSprite _frameR;

        #endregion

        #region Public

        public void Initialize(string rarityType)
        {
            // The background is optional and skipped when not assigned. The frame sprites are not
            // checked and must be assigned.
            if (_bg != null)
            {
                _bg.SetSprite("ev_" + rarityType);
            }

            // For example, a rarityType of "rare" yields "card_slot_rare" for both frames. The
            // name must exist in the sprite collection.
            var sprName = "card_slot_" + rarityType;
            _frameL.SetSprite(sprName);
            _frameR.SetSprite(sprName);
        }

        public void SetActiveContentTo(bool flag)
        {
        }

        #endregion
    }
}
