/*
 * Deck slot for a guardian unit. Init picks the texture crop for the unit's icon by its
 * identifier, loads the icon asynchronously into the image material, and fills in rarity and
 * level. The unit factory that each slot owns is disposed when the slot is destroyed.
 */
namespace Minonix.Client.Gui.Views.New.DeckBuilder
{
    using UnityEngine;
    using Newtonsoft.Json.Utilities;
    using JetBrains.Annotations;
    using global::Scripts.Factory;
    using Minonix.Client.Gui.Views.Popup;
    using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
    using Minonix.Client.Common.Models;

    public class GuardiansDeckSlotView : DeckSlotItem
    {
        /// <summary>
        /// Identifiers in these lists select _firstVariant and _secondVariant UVs, and any other
        /// identifier gets _defaultVariant.
        /// </summary>
        private readonly int[] _firstVariantList = { 1, 48, 127, 132 };
        private readonly int[] _secondVariantList = { 14, 88 };
        private readonly UnitFactory _unitFactory = new UnitFactory();

        /// <summary>
        /// Each set spans x from 0.15625 to 0.84375 and differs only in its vertical band: 0.52 to
        /// 0.82 by default, 0.26 to 0.55 for the first and 0.4 to 0.65 for the second.
        /// </summary>
        private readonly Vector2[] _defaultVariant = {
            new Vector2(0.15625f, 0.52f),
            new Vector2(0.84375f, 0.82f),
            new Vector2(0.84375f, 0.52f),
            new Vector2(0.15625f, 0.82f)
        };

        private readonly Vector2[] _firstVariant = {
            new Vector2(0.15625f, 0.26f),
            new Vector2(0.84375f, 0.55f),
            new Vector2(0.84375f, 0.26f),
            new Vector2(0.15625f, 0.55f)
        };

        private readonly Vector2[] _secondVariant = {
            new Vector2(0.15625f, 0.4f),
            new Vector2(0.84375f, 0.65f),
            new Vector2(0.84375f, 0.4f),
            new Vector2(0.15625f, 0.65f)
        };

        [SerializeField, UsedImplicitly]
        private Renderer _image;

        [SerializeField, UsedImplicitly]
        private UVEditor _imageUvEditor;

        public GameUnit Guardian { get; private set; }

        public void Init(GameUnit guardian)
        {
            Guardian = guardian;

            // A null unit is stored, but the slot's visuals stay as they were.
            if (guardian == null)
            {
                return;
            }

            if (_image != null)
            {
                // Array.IndexOf returns -1 when the identifier is absent. For example, identifier
                // 48 is in the first list and gets the 0.26 to 0.55 band.
                if (System.Array.IndexOf(_firstVariantList, guardian.Identifier) != -1)
                {
                    _imageUvEditor.Mesh.uv = _firstVariant;
                }
                else if (System.Array.IndexOf(_secondVariantList, guardian.Identifier) != -1)
                {
                    _imageUvEditor.Mesh.uv = _secondVariant;
                }
                else
                {
                    _imageUvEditor.Mesh.uv = _defaultVariant;
                }

                _unitFactory.GetUnitIconAsynk(guardian.Identifier.ToString(), guardian.EvolveIndex.ToString(), guardian.CurrentEvolve.Identifier, (texture) =>
                {
                    // Renderer.material gives this renderer its own material instance, so the
                    // texture applies only to this slot.
                    _image.material.mainTexture = texture;
                });
            }

            // Rarity and level are set even when there is no image renderer.
            RarityElement.Initialize(Guardian.RarityType);
            Level.text = Guardian.Level.ToString();
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _unitFactory.Dispose();
        }
    }
}
