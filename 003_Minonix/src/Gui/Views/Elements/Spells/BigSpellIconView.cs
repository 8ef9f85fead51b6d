/*
 * Fills a large spell card from a SpellData model. After the shared base data it sets the
 * localized description, requests the spell icon into ApplyImage, and applies the ornament, mana
 * and card sprites. The SpellFactory has the same lifetime as in the guardian card: it is created
 * in OnAwake and disposed in OnReleaseResources.
 */
using Gui.Views.Elements.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using SmartLocalization.Editor;
using UnityEngine; 

namespace Gui.Views.Elements.Spells
{
    public sealed class BigSpellIconView : BigElementIconView<BigSpellIconView, SpellData>
    {
        #region Fields

        private SpellFactory _factory;

        [SerializeField]
        [UsedImplicitlyAttribute]
        private LocalizedText _descriptionText;
        #endregion

        #region Properties

        protected override BigSpellIconView View
        {
            get { return this; }
        }

        #endregion

        #region Overrides

        protected override void OnApplyData(SpellData model)
        {
            base.OnApplyData(model);           
            // The description is stored as a localization key and resolved by LocalizedText, not
            // passed as literal text.
            _descriptionText.UpdateValue(model.GetDescriptionKey());
            // Spell icons are looked up by the evolve identifier alone, while guardian icons also
            // use the id and evolve id.
            _factory.GetSpellIconAsynk(model.EvolveIdentifier, ApplyImage);
            ApplyOrnament(model.GetOrnamentSpriteName(), model.GetManaSpriteName());
            // Only the card sprite is passed. Spells have no level sprite, unlike the guardian
            // card's ApplyCard call.
            ApplyCard(model.GetCardSpriteName());
        }

        protected override void OnAwake()
        {
            base.OnAwake();
            _factory = new SpellFactory();
        }

        protected override void OnReleaseResources()
        {
            // The factory is released before the base cleanup runs, mirroring the order in
            // OnAwake.
            _factory.Dispose();
            base.OnReleaseResources();
        }
        #endregion
    }
}
