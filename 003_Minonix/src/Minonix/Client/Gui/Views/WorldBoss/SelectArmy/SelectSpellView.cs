using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
    /// <summary>
    /// Spell tile for the select-army grid; the icon is looked up by evolve identifier alone.
    /// </summary>
    public sealed class SelectSpellView : SelectArmyItemView<SelectSpellView, SelectSpellData>
    {
        private readonly SpellFactory _spellFactory = new SpellFactory();

        /// <summary>
        /// Incremented per icon request; only the latest request may set the texture.
        /// </summary>
        private int _iconRequest;

        protected override SelectSpellView View { get { return this; } }

        protected override void OnApplyData(SelectSpellData model)
        {
            base.OnApplyData(model);

            if (Image != null)
            {
                // Loaded asynchronously, so the texture appears after the callback rather than
                // during OnApplyData; only the latest request sets the texture.
                var request = ++_iconRequest;
                _spellFactory.GetSpellIconAsynk(model.EvolveIdentifier, (texture) =>
                {
                    if (request != _iconRequest)
                        return;
                    Image.material.mainTexture = texture;
                });
            }
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _spellFactory.Dispose();
        }
    }
}
