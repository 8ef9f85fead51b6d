/*
 * Shows a small pooled spell icon. It requests the spell texture by evolve identifier and writes
 * it into the renderer's material only if no newer request has started since. The SpellFactory is
 * created in the constructor and disposed when Unity destroys the component.
 */
using Gui.Views.Elements.Domain;
using JetBrains.Annotations;
using Scripts.Factory;

namespace Gui.Views.Elements.Spells
{
    public sealed class SmallSpellIconView : SmallElementIconView<SmallSpellIconView, SpellData>
    {
        #region Fields

        private readonly SpellFactory _spellFactory;
        /// <summary>
        /// Incremented for each request. A callback holding an older value is ignored, so a reused
        /// item never shows the previous spell's texture.
        /// </summary>
        private int _iconRequestVersion;
        #endregion

        #region Ctor

        public SmallSpellIconView()
        {
            _spellFactory = new SpellFactory();
        }

        #endregion

        #region Properties

        protected override SmallSpellIconView View
        {
            get { return this; }
        }

        #endregion

        #region Overrides

        protected override void OnApplyData(SpellData model)
        {
            base.OnApplyData(model);

            if (Image != null)
            {
                // Example: two applies in a row take versions 1 and 2. Only the callback that
                // captured 2 assigns its texture.
                var requestVersion = ++_iconRequestVersion;
                _spellFactory.GetSpellIconAsynk(model.EvolveIdentifier,
                    texture =>
                    {
                        if (requestVersion != _iconRequestVersion)
                        {
                            return;
                        }
                        Image.material.mainTexture = texture;
                    });
            }
        }
        #endregion

        #region Unity

        [UsedImplicitlyAttribute]
        private void OnDestroy()
        {
            // Ends the factory's lifetime, which started in the constructor.
            _spellFactory.Dispose();
        }

        #endregion
    }
}
